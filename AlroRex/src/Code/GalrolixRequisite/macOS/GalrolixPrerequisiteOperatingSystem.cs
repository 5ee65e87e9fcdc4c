namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteOperatingSystem"/>, extends <see cref="GalrolixRequisiteBase" /> class, checks if the client has Windows/macOS version installed
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteOperatingSystem : GalrolixRequisiteBase {

        /// <summary>
        /// The macOS version.
        /// </summary>
        private Version macOsVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlroRex.Code.GalrolixRequisite.macOS.GalrolixPrerequisiteOperatingSystem" /> class.
        /// </summary>
        public GalrolixPrerequisiteOperatingSystem() {
            // Both names are shown as the threshold, but only the macOS version is compared.
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_WINDOWS_FRIENDLY_NAME);
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_MACOS_FRIENDLY_NAME);
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelOperatingSystem;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // DeviceInfo.Version is already a Version, so IsRespected compares it part by part
            // without parsing.
            this.macOsVersion = Xamarin.Essentials.DeviceInfo.Version;
            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
           // Version.Parse throws unless PRE_MACOS_VERSION holds at least major.minor. The
           // comparison is numeric per part, so 10.15 meets 10.9 because 15 > 9.
           Version osThreshold = Version.Parse(AlroRex.Resources.AppResources.PRE_MACOS_VERSION);
            return this.macOsVersion >= osThreshold;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            // Platform and version are joined with a space into the single displayed value.
            string valueMessage = string.Join(" ", Xamarin.Essentials.DeviceInfo.Platform, this.macOsVersion);
            this.ValueMessage = new List<string>() { valueMessage };
        }
    }
}
