using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class WidgetGrid : BaseEntity
    {
        private string _name;
        public WidgetGrid()
        {
            WidgetWidgetGrids = new ObservableCollection<WidgetWidgetGrid>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public virtual ObservableCollection<WidgetWidgetGrid> WidgetWidgetGrids { get; set; }
    }
}
