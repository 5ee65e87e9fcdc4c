namespace AlroRex.Code.GalrolixRequisite.macOS {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Essentials;

    /// <summary>
    /// class <see cref="GalrolixSuggestionConnectivity"/>, extends <see cref="GalrolixRequisiteBase"/> class, advice the client to use a wired connection
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixSuggestionConnectivity : GalrolixRequisiteBase {

        /// <summary>
        /// The connection profiles.
        /// </summary>
        private IEnumerable<ConnectionProfile> connectionProfiles;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixSuggestionConnectivity"/> class.
        /// </summary>
        public GalrolixSuggestionConnectivity() {
            // The advice text is fixed, so it is set once here and SetValueMessage leaves it
            // untouched.
            this.ValueMessage = new List<string>() { AlroRex.Resources.Localizations.Localizations.WindowGalrolixSuggestions_ErrorMessageConsiderWired };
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
            // This must run before IsRespected, which enumerates this collection.
            this.connectionProfiles = Xamarin.Essentials.Connectivity.ConnectionProfiles;
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if [is respected] [the specified sub result]; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            // Passes only when an Ethernet profile is active. Wi-Fi alone, or no connection at
            // all, fails.
            return this.connectionProfiles.Contains(ConnectionProfile.Ethernet);
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
        }
    }
}
