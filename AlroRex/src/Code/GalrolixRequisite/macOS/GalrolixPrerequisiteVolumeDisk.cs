namespace AlroRex.Code.GalrolixRequisite.macOS {

    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteVolumeDisk"/>, extends <see cref="GalrolixRequisiteBase" /> class, checks if the client has minimum free disk space available
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteVolumeDisk : GalrolixRequisiteBase {

        /// <summary>
        /// The free disk space in Mb.
        /// </summary>
        private int freeDiskSpaceMb;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteVolumeDisk" /> class.
        /// </summary>
        public GalrolixPrerequisiteVolumeDisk() {
            string valueThreshold = $"{AlroRex.Resources.AppResources.PRE_KLEOSBROWSER_FREE_DISK_SPACE_MB_MIN} MB";
            this.InformationThreshold.Add(valueThreshold);
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelFreeDiskSpace;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // df -m reports sizes in 1 MB blocks, as a header line followed by one line for the
            // root volume.
            string[] systemOutput = CommandExecutor.Run("df", "-m /");
            // Any other line count leaves freeDiskSpaceMb unchanged, 0 on the first run, so the
            // check fails.
            if (systemOutput.Length == 2) {
                // After splitting on whitespace the columns are filesystem, total, used and
                // available. A line "/dev/disk1s1 476802 230000 240000 ..." gives 240000 MB.
                string[] columns = Regex.Split(systemOutput[1], "\\s+");
                int.TryParse(columns[3], out int available);
                this.freeDiskSpaceMb = available;
            }
            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // A threshold that is not a number parses as 0. Free space exactly equal to the
            // threshold passes.
            int.TryParse(AlroRex.Resources.AppResources.PRE_KLEOSBROWSER_FREE_DISK_SPACE_MB_MIN, out int freeDiskSpaceThreshold);
            return this.freeDiskSpaceMb >= freeDiskSpaceThreshold;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            List<string> resultMessages = new List<string> {
                $"{this.freeDiskSpaceMb} MB"
            };
            this.ValueMessage = resultMessages;
        }
    }
}
