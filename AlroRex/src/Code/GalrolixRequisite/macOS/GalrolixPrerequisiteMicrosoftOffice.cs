namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteMicrosoftOffice"/>, extends <see cref="GalrolixRequisiteBase"/> class, checks if the client has Microsoft (Word/Outlook)>2016 installed
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteMicrosoftOffice : GalrolixRequisiteBase {

        /// <summary>
        /// The Word installed.
        /// </summary>
        private bool wordInstalled;

        /// <summary>
        /// The Outlook installed.
        /// </summary>
        private bool outlookInstalled;

        /// <summary>
        /// The word version.
        /// </summary>
        private Version wordVersion;

        /// <summary>
        /// The outlook version.
        /// </summary>
        private Version outlookVersion;

        /// <summary>
        /// The Microsoft Office version names by major version number.
        /// </summary>
        private readonly Dictionary<int, string> microsoftOfficeVersionMap = new Dictionary<int, string>()
        {
            { 11, "Office 2004" },
            { 12, "Office 2008" },
            { 14, "Office 2011" },
            { 16, "Office 2016/2019" },
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteMicrosoftOffice" /> class.
        /// </summary>
        public GalrolixPrerequisiteMicrosoftOffice() {
            // These names are only shown to the user as the accepted Office releases; IsRespected
            // compares against PRE_WORD_VERSION and PRE_OUTLOOK_VERSION.
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_MS_OFFICE_2016_FRIENDLY_NAME);
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_MS_OFFICE_2019_FRIENDLY_NAME);
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_MS_OFFICE_365_FRIENDLY_NAME);
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelOfficePrograms;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase"/> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // gets Microsoft Word.app information - /Applications/Microsoft Word.app
            string word = "/Applications/Microsoft Word.app/Contents/Info.plist";
            // The Info.plist file inside the bundle counts as "installed", and the version read
            // below comes from the same file.
            this.wordInstalled = File.Exists(word);
            if (this.wordInstalled) {
                string[] wordReadConsoleOutput = CommandExecutor.Run("defaults", $"read \"{word}\" CFBundleShortVersionString");
                if (wordReadConsoleOutput.Length > 0) {
                    // A CFBundleShortVersionString such as "16.78" parses to Version 16.78 with
                    // Major 16. A single number such as "16" fails TryParse and leaves the version
                    // null.
                    Version.TryParse(wordReadConsoleOutput[0], out Version version);
                    this.wordVersion = version;
                }
            }

            // gets Microsoft Outlook.app information - /Applications/Microsoft Outlook.app
            string outlook = "/Applications/Microsoft Outlook.app/Contents/Info.plist";
            this.outlookInstalled = File.Exists(outlook);
            // gets Microsoft Outlook.app version
            if (this.outlookInstalled) {
                string[] outlookReadConsoleOutput = CommandExecutor.Run("defaults", $"read \"{outlook}\" CFBundleShortVersionString");
                if (outlookReadConsoleOutput.Length > 0) {
                    // Same rule as for Word: output that is not at least major.minor leaves the
                    // Outlook version null.
                    Version.TryParse(outlookReadConsoleOutput[0], out Version version);
                    this.outlookVersion = version;
                }
            }

            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // Versions compare numerically part by part, so 16.9 is below 16.10.
            Version.TryParse(AlroRex.Resources.AppResources.PRE_WORD_VERSION, out Version thresholdWord);
            Version.TryParse(AlroRex.Resources.AppResources.PRE_OUTLOOK_VERSION, out Version thresholdOutlook);
            // Both apps must be present and each must meet its own threshold. An installed version
            // that is null never satisfies >=, so that app fails.
            return this.wordInstalled && this.outlookInstalled && (this.wordVersion >= thresholdWord && this.outlookVersion >= thresholdOutlook);
        }

        /// <summary>
        /// Creates the value message.
        /// </summary>
        public override void SetValueMessage() {
            this.ValueMessage = new List<string>();
            // Microsoft Word and Outlook are installed an could retrieve the version information
            if (this.wordInstalled && this.outlookInstalled && this.wordVersion != null) {
                // Only Word's major version picks the displayed name, and Outlook's version is
                // never shown.
                this.ValueMessage.Add(this.microsoftOfficeVersionMap[this.wordVersion.Major]);
            }
            else {
                // "-" means one of the apps is missing or Word's version could not be read.
                this.ValueMessage.Add("-");
            }
        }
    }
}
