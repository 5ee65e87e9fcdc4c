namespace AlroRex.Code.GalrolixRequisite.macOS {

    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Class <see cref="GalrolixSuggestionSystemUptime"/>, extends <see cref="GalrolixRequisiteBase"/> class, remind the client to start the PC after X days from the last reboot
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionSystemUptime : GalrolixRequisiteBase {

        /// <summary>
        /// The maximum days from the last reboot threshold.
        /// </summary>
        private readonly int maxDaysFromLastReboot;

        /// <summary>
        /// The last reboot.
        /// </summary>
        private DateTime lastReboot;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixSuggestionSystemUptime" /> class.
        /// </summary>
        public GalrolixSuggestionSystemUptime() {
            // A setting that is not a number parses as 0, so any reboot a full day or more ago
            // triggers the advice. The same number fills the message placeholder.
            int.TryParse(AlroRex.Resources.AppResources.SUGG_MAXDAYSFROMLASTREBOOT, out this.maxDaysFromLastReboot);
            string errorMessage = string.Format(AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageRebootYourMac, this.maxDaysFromLastReboot);
            this.ValueMessage = new List<string>() { errorMessage };
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => string.Empty;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase"/> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // The first line of output is the most recent reboot entry, and it ends with month,
            // day and time.
            string[] lastRebootConsoleOutput = CommandExecutor.Run("last", "-1 reboot");
            if (lastRebootConsoleOutput.Length > 0) {
                string firstLine = lastRebootConsoleOutput[0];
                // The last 13 characters hold month, day and time, and Trim drops the padding in
                // front of the month.
                string lastBootDateString = firstLine.Substring(firstLine.Length - 13).Trim();
                // last prints no year, so the current year is added in front to match "yyyy MMM d
                // HH:mm"; a day under 10 is padded with a space, which AllowInnerWhite accepts.
                lastBootDateString = $"{DateTime.Now.Year} {lastBootDateString}";
                // en-US keeps English month abbreviations parsable under any system culture. On
                // failure lastReboot becomes DateTime.MinValue, so the check fails.
                DateTime.TryParseExact(lastBootDateString, "yyyy MMM d HH:mm", new CultureInfo("en-US"), DateTimeStyles.AssumeLocal | DateTimeStyles.AllowInnerWhite, out this.lastReboot);
                // A date after now is from last year, e.g. a reboot in December read in January.
                if (this.lastReboot > DateTime.Now) {
                    this.lastReboot = this.lastReboot.AddYears(-1);
                }
            }
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // TimeSpan.Days truncates. With a limit of 7, an uptime of 7 days 23 hours passes and
            // 8 days fails.
            return (DateTime.Now - this.lastReboot).Days <= this.maxDaysFromLastReboot;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
        }
    }
}
