using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// Settings the screens change while they run, such as which table columns they show.
    /// </summary>
    public static class SettingsHelper
    {
        public static TableColumnSettingsCollection TableColumnSettings { get; } = new TableColumnSettingsCollection();
    }

    /// <summary>
    /// The column visibilities of each table that sets them.
    /// </summary>
    public class TableColumnSettingsCollection
    {
        public TableColumnVisibilities PalletTableColumns { get; } = new TableColumnVisibilities();
    }

    /// <summary>
    /// Whether each column of a table is shown, by column name.
    /// </summary>
    public class TableColumnVisibilities : Dictionary<string, bool>
    {
        public void SelectVisibility(string columnName, bool isVisible)
        {
            this[columnName] = isVisible;
        }
    }
}
