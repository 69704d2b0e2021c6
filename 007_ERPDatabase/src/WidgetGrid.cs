using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class WidgetGrid : BaseEntity
    {
        public WidgetGrid()
        {
            WidgetWidgetGrids = new ObservableCollection<WidgetWidgetGrid>();
        }

        public virtual ObservableCollection<WidgetWidgetGrid> WidgetWidgetGrids { get; set; }
    }
}
