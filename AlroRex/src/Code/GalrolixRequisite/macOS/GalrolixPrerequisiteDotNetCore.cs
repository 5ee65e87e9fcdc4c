namespace AlroRex.Code.GalrolixRequisite.macOS {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class <see cref="GalrolixPrerequisiteDotNetCore"/>, extends <see cref="GalrolixRequisiteBase"/> class, checks if the client has the .NET runtime installed
    /// </summary>
    /// <seealso cref="AlroRex.Code.GalrolixRequisite.GalrolixRequisiteBase" />
    public class GalrolixPrerequisiteDotNetCore : GalrolixRequisiteBase {

        /// <summary>
        /// The installed runtimes, as "name version" lines of <c>dotnet --list-runtimes</c>.
        /// </summary>
        private List<string> runtimes = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GalrolixPrerequisiteDotNetCore" /> class.
        /// </summary>
        public GalrolixPrerequisiteDotNetCore() {
            this.InformationThreshold.Add(AlroRex.Resources.AppResources.PRE_DOTNET_CORE_VERSION_FRIENDLY_NAME);
        }

        /// <summary>
        /// Gets the name of the requisite.
        /// </summary>
        /// <value>The name.</value>
        public override string Name => AlroRex.Resources.Localizations.Localizations.WindowGalrolixPrerequisites_LabelNETVersion;

        /// <summary>
        /// Gets the system information for specific <see cref="GalrolixRequisiteBase"/> instance.
        /// </summary>
        public override void GetSystemInfo() {
            // Each line reads "Microsoft.NETCore.App 8.0.1 [/usr/local/share/dotnet/shared/...]";
            // the folder part is dropped.
            this.runtimes = CommandExecutor.Run("dotnet", "--list-runtimes")
                .Select(line => string.Join(" ", line.Split(' ').Take(2)))
                .ToList();
            this.SetValueMessage();
        }

        /// <summary>
        /// Determines whether [is respected].
        /// </summary>
        /// <returns><c>true</c> if a .NET runtime meets the version; otherwise, <c>false</c>.</returns>
        public override bool IsRespected() {
            Version.TryParse(AlroRex.Resources.AppResources.PRE_DOTNET_CORE_VERSION, out Version threshold);
            return this.runtimes.Any(runtime => runtime.StartsWith("Microsoft.NETCore.App ")
                && Version.TryParse(runtime.Split(' ')[1].Split('-')[0], out Version version) && version >= threshold);
        }

        /// <summary>
        /// Sets the value message.
        /// </summary>
        public override void SetValueMessage() {
            this.ValueMessage = this.runtimes.Count > 0 ? new List<string>(this.runtimes) : new List<string> { "-" };
        }
    }
}
