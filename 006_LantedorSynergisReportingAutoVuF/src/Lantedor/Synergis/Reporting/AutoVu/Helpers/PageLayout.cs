namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// The page orientation a report is printed and exported in.
    /// </summary>
    public enum PageLayout
    {
        Landscape
    }
}
