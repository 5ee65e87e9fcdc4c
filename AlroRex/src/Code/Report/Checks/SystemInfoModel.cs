namespace AlroRex.Code.Report.Checks
{
    /// <summary>
    /// The machine, its operating system and its memory, as the report shows them.
    /// </summary>
    public class SystemInfoModel
    {
        public string ComputerName { get; set; }

        public string UserName { get; set; }

        public string OperatingSystem { get; set; }

        public string HardwareUuid { get; set; }

        public int ProcessorCount { get; set; }

        public long TotalMemoryGb { get; set; }

        public string ScreenResolution { get; set; }

        public string LastReboot { get; set; }
    }
}
