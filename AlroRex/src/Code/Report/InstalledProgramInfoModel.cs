/*
 * Holds one installed program's display name, version and install date as read-only strings set
 * only through the constructor.
 */
namespace AlroRex.Code.Report
{
    public class InstalledProgramInfoModel
    {
        public string DisplayName { get; }

        public string DisplayVersion { get; }

        public string InstallDate { get; }

        public InstalledProgramInfoModel(string name, string version, string installDate)
        {
            DisplayName = name;
            DisplayVersion = version;
            InstallDate = installDate;
        }
    }
}
