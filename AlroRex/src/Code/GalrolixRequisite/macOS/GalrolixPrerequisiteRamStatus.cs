namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteRamStatus"/>, extends <see cref="GalrolixRequisiteBase" /> class, checks if the client has minimum RAM memory installed
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteRamStatus : GalrolixRequisiteBase {

        /// <summary>
        /// The total physical memory.
        /// </summary>
        private long totalMemoryGb;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteRamStatus"/> class.
        /// </summary>
        public GalrolixPrerequisiteRamStatus() {
            this.InformationThreshold.Add($"{AlroRex.Resources.AppResources.PRE_KLEOSBROWSER_MEMORY_GB_MIN} GB");
            this.InformationThreshold.Add($"{AlroRex.Resources.AppResources.PRE_KLEOSBROWSER_MEMORY_GB_RECOMM} GB");
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelMemory;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // hw.memsize prints the physical memory in bytes as a single line.
            string[] hwMemSizeConsoleOutput = CommandExecutor.Run("sysctl", "-n hw.memsize");
            // If parsing fails the value stays at 0 bytes, which shows as 0 GB and fails the
            // check.
            long.TryParse(hwMemSizeConsoleOutput[0], out long hwMemSizeBytes);
            // Integer division truncates: 17179869184 bytes gives 16 GB, and 8.5 GB of memory
            // shows as 8.
            this.totalMemoryGb = (hwMemSizeBytes / 1024) / 1024 / 1024;
            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // Only the minimum is enforced, and the recommended value is only displayed. A minimum
            // that is not a number parses as 0, which any value meets.
            int.TryParse(AlroRex.Resources.AppResources.PRE_KLEOSBROWSER_MEMORY_GB_MIN, out int thresholdMemory);
            return this.totalMemoryGb >= thresholdMemory;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            List<string> resultMessages = new List<string> {
                $"{this.totalMemoryGb} GB"
            };
            this.ValueMessage = resultMessages;
        }
    }
}
