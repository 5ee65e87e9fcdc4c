namespace AlroRex.Code.Report.Checks
{
    /// <summary>
    /// A failed check: its name and what was found.
    /// </summary>
    public class SummaryItemModel
    {
        public string Name { get; set; }

        public string Message { get; set; }
    }
}
