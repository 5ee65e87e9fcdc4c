namespace AlroRex.Code.GalrolixRequisite {
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixRequisiteBase"/>, the base of every prerequisite and suggestion check
    /// </summary>
    public abstract class GalrolixRequisiteBase {

        /// <summary>
        /// Gets the thresholds shown to the user; the constructors of the checks add to it.
        /// </summary>
        public List<string> InformationThreshold { get; } = new List<string>();

        /// <summary>
        /// Gets or sets the messages that describe the value found on this machine.
        /// </summary>
        public List<string> ValueMessage { get; set; } = new List<string>();

        /// <summary>
        /// Gets the thresholds joined for display, one per line.
        /// </summary>
        public string InformationThresholdToDisplay => string.Join("\n", this.InformationThreshold);

        /// <summary>
        /// Gets the value messages joined for display, one per line.
        /// </summary>
        public string ValueToDisplay => string.Join("\n", this.ValueMessage);

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the system information for this check.
        /// </summary>
        public abstract void GetSystemInfo();

        /// <summary>
        /// Determines whether this machine meets the check.
        /// </summary>
        public abstract bool IsRespected();

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public abstract void SetValueMessage();
    }
}
