/*
 * Only auto-properties with no checks or logic: every string starts null and each flag false until
 * set, so whoever fills an instance decides every path, password and switch its reader receives.
 */
namespace LanlaLin.Code
{
    /// <summary>
    /// A data container for all the data a DAP needs to get from its own config to archive
    /// </summary>
    public class DataArchiveConfig
    {
        public string MachineInfo { get; set; }
        public string AppDataPath { get; set; }
        public string OffCatLogDir { get; set; }
        public string ZipPassword { get; set; }
        public bool SkipEncryption { get; set; }
        public string GalrolixSetupPath { get; set; }
        public string LogFileName { get; set; }
        public string TempPath { get; set; }
        public string LogDir { get; set; }
        public string WinSatPathFile { get; set; }
        public string ArchiveDir { get; set; }
        public bool AppCrashIncluded { get; set; }
    }
}
