using System;
using System.Windows.Controls;

namespace DataGridExtensions
{
    /// <summary>
    /// Raises events when the state of a column changes.
    /// </summary>
    public interface IDataGridEventsProvider
    {
        /// <summary>
        /// Each event passes the column whose visibility, width, display position or sort direction
        /// changed.
        /// </summary>
        event EventHandler<DataGridColumnEventArgs> ColumnVisibilityChanged;
        event EventHandler<DataGridColumnEventArgs> ColumnActualWidthChanged;
        event EventHandler<DataGridColumnEventArgs> ColumnDisplayIndexChanged;
        event EventHandler<DataGridColumnEventArgs> ColumnSortDirectionChanged;
    }
}
