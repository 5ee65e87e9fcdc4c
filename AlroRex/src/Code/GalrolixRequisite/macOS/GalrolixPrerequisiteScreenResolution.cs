namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System.Collections.Generic;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteScreenResolution"/>, extends <see cref="GalrolixRequisiteBase" /> class, checks if the client has screen resolution requirement satisfied
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteScreenResolution : GalrolixRequisiteBase {

        /// <summary>
        /// The display width.
        /// </summary>
        private double displayWidth;

        /// <summary>
        /// The display height.
        /// </summary>
        private double displayHeight;

        /// <summary>
        /// The horizontal resolution threshold.
        /// </summary>
        private readonly double thresholdWidth;

        /// <summary>
        /// The vertical resolution threshold.
        /// </summary>
        private readonly double thresholdHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteScreenResolution" /> class.
        /// </summary>
        public GalrolixPrerequisiteScreenResolution() {
            // double.Parse reads the resource with the current culture and throws if it is not a
            // number. The same pair is both displayed and enforced.
            this.thresholdWidth = double.Parse(AlroRex.Resources.AppResources.PRE_HORIZONTAL_VIDEO_RESOLUTION_RECOMM);
            this.thresholdHeight = double.Parse(AlroRex.Resources.AppResources.PRE_VERTICAL_VIDEO_RESOLUTION_RECOMM);
            this.InformationThreshold.Add($"{this.thresholdWidth}x{this.thresholdHeight}");
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelScreenResolution;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase" /> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // MainDisplayInfo covers the main display only, so other monitors never affect the
            // result.
            this.displayWidth = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width;
            this.displayHeight = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height;
            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // Both axes must meet their threshold. Against 1920x1200, a 1920x1200 screen passes,
            // while 2560x1080 fails on height alone.
            return this.displayWidth >= this.thresholdWidth && this.displayHeight >= this.thresholdHeight;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            this.ValueMessage = new List<string> { $"{this.displayWidth}x{this.displayHeight}" };
        }
    }
}
