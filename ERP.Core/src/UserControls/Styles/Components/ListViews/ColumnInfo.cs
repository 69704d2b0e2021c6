/*
 * Plain data holder pairing a column header text with a new index and width.
 */
namespace ERP.Core.UserControls.Styles.Components.ListViews
{
    public class ColumnInfo
    {
        public string Header { get; set; }
        public int NewIndex { get; set; }
        public double Width { get; set; }
    }
}
