namespace AlroRex.Code.Report.Checks
{
    /// <summary>
    /// One volume of <c>df -g</c>, sizes in GB.
    /// </summary>
    public class VolumeInfoModel
    {
        public string Name { get; set; }

        public string MountPoint { get; set; }

        public double TotalSizeGb { get; set; }

        public double FreeSpaceGb { get; set; }
    }
}
