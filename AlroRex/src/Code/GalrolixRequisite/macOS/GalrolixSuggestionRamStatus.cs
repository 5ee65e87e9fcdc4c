namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixSuggestionRamStatus"/>, extends <see cref="GalrolixRequisiteBase"/> class, remind the client to expand memory RAM
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionRamStatus : GalrolixRequisiteBase {
        /// <summary>
        /// The kernel pressure level that counts as normal. Any other level brings up the advice to
        /// expand memory.
        /// </summary>
        private static readonly int NORMAL = 1;

        /// <summary>
        /// The memory pressure level.
        /// </summary>
        private int memoryPressureLevel;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixSuggestionRamStatus" /> class.
        /// </summary>
        public GalrolixSuggestionRamStatus() {
            this.ValueMessage = new List<string> { AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageExpandYourMemoryRam };
        }

        /// <summary>
        /// Gets the name of the prerequisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => string.Empty;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            string[] kernMemorystatusVmPressureLevelConsoleOutput = CommandExecutor.Run("sysctl", "-n kern.memorystatus_vm_pressure_level");
            if (kernMemorystatusVmPressureLevelConsoleOutput.Length > 0) {
                // TryParse writes 0 on failure, which differs from NORMAL, so unreadable output
                // shows the advice. Empty output keeps the previous level.
                int.TryParse(kernMemorystatusVmPressureLevelConsoleOutput[0], out this.memoryPressureLevel);
            }
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            return this.memoryPressureLevel == NORMAL;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
        }
    }
}
