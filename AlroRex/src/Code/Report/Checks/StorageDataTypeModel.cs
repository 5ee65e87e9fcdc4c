namespace AlroRex.Code.Report.Checks
{
    /// <summary>
    /// One drive with its type and file system.
    /// </summary>
    public class StorageDataTypeModel
    {
        public string Name { get; set; }

        public string DriveType { get; set; }

        public string DriveFormat { get; set; }
    }
}
