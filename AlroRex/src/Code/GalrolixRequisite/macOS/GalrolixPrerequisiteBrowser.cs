namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteBrowser"/>, extends <see cref="GalrolixRequisiteBase"/> class, checks if the client has Chrome or Safari installed in a supported version
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteBrowser : GalrolixRequisiteBase {

        /// <summary>
        /// The browsers checked: display name, Info.plist of the app bundle and minimum version.
        /// </summary>
        private readonly (string name, string plist, string threshold)[] browsers = {
            (AlroRex.Resources.AppResources.PRE_BROWSERCHROME, "/Applications/Google Chrome.app/Contents/Info.plist", AlroRex.Resources.AppResources.PRE_BROWSERCHROME_VERSION),
            (AlroRex.Resources.AppResources.PRE_BROWSERSAFARI, "/Applications/Safari.app/Contents/Info.plist", AlroRex.Resources.AppResources.PRE_BROWSERSAFARI_VERSION),
        };

        /// <summary>
        /// The installed browsers with their version, null when it could not be read.
        /// </summary>
        private readonly Dictionary<string, Version> installedVersions = new Dictionary<string, Version>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteBrowser" /> class.
        /// </summary>
        public GalrolixPrerequisiteBrowser() {
            foreach (var browser in this.browsers) {
                this.InformationThreshold.Add($"{browser.name} {browser.threshold}");
            }
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelBrowser;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase"/> instance.
        /// </summary>
        public override void GetSystemInfo() {
            this.installedVersions.Clear();
            foreach (var browser in this.browsers) {
                if (File.Exists(browser.plist)) {
                    string[] readConsoleOutput = CommandExecutor.Run("defaults", $"read \"{browser.plist}\" CFBundleShortVersionString");
                    Version version = null;
                    if (readConsoleOutput.Length > 0) {
                        Version.TryParse(readConsoleOutput[0], out version);
                    }
                    this.installedVersions[browser.name] = version;
                }
            }

            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if an installed browser meets its version; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            return this.browsers.Any(browser => Version.TryParse(browser.threshold, out Version threshold)
                && this.installedVersions.TryGetValue(browser.name, out Version version) && version >= threshold);
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            this.ValueMessage = this.installedVersions.Select(browser => $"{browser.Key} {browser.Value}").ToList();
            if (this.ValueMessage.Count == 0) {
                // "-" means no supported browser is installed.
                this.ValueMessage.Add("-");
            }
        }
    }
}
