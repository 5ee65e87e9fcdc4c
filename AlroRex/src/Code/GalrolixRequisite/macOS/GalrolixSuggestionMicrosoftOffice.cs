namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Class <see cref="GalrolixSuggestionMicrosoftOffice"/>, extends <see cref="GalrolixRequisiteBase"/> class,, remind user to install Microsoft (Word/Outlook)
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionMicrosoftOffice : GalrolixRequisiteBase {

        /// <summary>
        /// The word installed.
        /// </summary>
        private bool wordInstalled;

        /// <summary>
        /// The outlook installed.
        /// </summary>
        private bool outlookInstalled;

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => string.Empty;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase"/> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // gets Microsoft Word.app information - /Applications/Microsoft Word.app
            this.wordInstalled = Directory.Exists("/Applications/Microsoft Word.app");

            // gets Microsoft Outlook.app information - /Applications/Microsoft Outlook.app
            this.outlookInstalled = Directory.Exists("/Applications/Microsoft Outlook.app");

            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // Only the presence of each app bundle folder counts here; versions are compared in
            // GalrolixPrerequisiteMicrosoftOffice.
            return this.wordInstalled && this.outlookInstalled;
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            // The list is rebuilt on every call, so it stays empty when both apps are present.
            this.ValueMessage = new List<string>();

            // The both-missing case must be tested first, so each later branch means exactly one
            // app is missing and exactly one message is added.
            if (!this.wordInstalled && !this.outlookInstalled) {
                this.ValueMessage.Add(AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageNoOfficeProgram);
            }
            else if (!this.wordInstalled) {
                this.ValueMessage.Add(AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageNoMSWord);
            }
            else if (!this.outlookInstalled) {
                this.ValueMessage.Add(AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageNoMSOutLook);
            }
        }
    }
}
