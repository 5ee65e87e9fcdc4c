namespace AlroRex.Code.Report.Checks
{
    /// <summary>
    /// A service URL and whether it answered.
    /// </summary>
    public class InfoUrlGalrolixService
    {
        public string Url { get; set; }

        public bool IsReachable { get; set; }
    }
}
