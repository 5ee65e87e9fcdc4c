namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixSuggestionOperatingSystemUpdate"/>, extends <see cref="GalrolixRequisiteBase"/> class, remind the client to update the operating system
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionOperatingSystemUpdate : GalrolixRequisiteBase {

        /// <summary>
        /// The update enabled.
        /// </summary>
        private bool autoUpdateEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixSuggestionOperatingSystemUpdate" /> class.
        /// </summary>
        public GalrolixSuggestionOperatingSystemUpdate() {
            // The reminder text is fixed, so it is set once here and SetValueMessage leaves it
            // untouched.
            this.ValueMessage = new List<string>() { AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageKeepUpdatedYourMacOSSystem };
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => string.Empty;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // The AutoUpdate key in the system commerce preferences holds "1" when automatic
            // updates are enabled.
            string[] defaultsReadConsoleOutput = CommandExecutor.Run("defaults", "read /Library/Preferences/com.apple.commerce AutoUpdate");
            if (defaultsReadConsoleOutput.Length > 0) {
                // Any output other than exactly "1" counts as disabled. Empty output keeps the
                // previous flag, which is false until first set.
                this.autoUpdateEnabled = defaultsReadConsoleOutput[0] == "1";
            }
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // GetSystemInfo must have run first; otherwise this reports the default false.
            return this.autoUpdateEnabled;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
        }
    }
}
