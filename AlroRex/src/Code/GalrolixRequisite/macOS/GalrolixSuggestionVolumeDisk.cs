namespace AlroRex.Code.GalrolixRequisite.macOS {

    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Class <see cref="GalrolixSuggestionVolumeDisk"/>, extends <see cref="GalrolixRequisiteBase"/> class, remind the client to clean the disk in favour of computer performances
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionVolumeDisk : GalrolixRequisiteBase {

        /// <summary>
        /// The free disk space threshold.
        /// </summary>
        private readonly int freeDiskSpaceThresholdPercent;

        /// <summary>
        /// The free disk space percent.
        /// </summary>
        private int freeDiskSpacePercent;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixSuggestionVolumeDisk" /> class.
        /// </summary>
        public GalrolixSuggestionVolumeDisk() {
            // A setting that is not a number parses as 0.
            int.TryParse(AlroRex.Resources.AppResources.SUGG_FREEDISKSPACEPERC, out this.freeDiskSpaceThresholdPercent);
            string sourceMessage = AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageFREEDISKSPACEPERC;
            // {0} receives the quoted volume label and {1} the threshold percent.
            this.ValueMessage = new List<string>() { string.Format(sourceMessage, "'root'", this.freeDiskSpaceThresholdPercent) };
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
            // df -g reports sizes in 1 GB blocks, as a header line followed by one line for the
            // root volume.
            string[] systemOutput = CommandExecutor.Run("df", "-g /");
            // Any other line count leaves the previous percentage, 0 on the first run, so the
            // advice shows.
            if (systemOutput.Length == 2) {
                string[] columns = Regex.Split(systemOutput[1], "\\s+");
                // Column 1 is the total size and column 3 the available space, both in GB.
                double.TryParse(columns[1], out double total);
                double.TryParse(columns[3], out double available);
                // The cast truncates: 95 GB free out of 250 GB gives 38%.
                this.freeDiskSpacePercent = (int)((available / total) * 100);
            }

            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // The comparison is strict, so free space exactly at the threshold still triggers the
            // advice.
            return this.freeDiskSpacePercent > this.freeDiskSpaceThresholdPercent;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
        }
    }
}
