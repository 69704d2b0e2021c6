/*
 * A named grid that owns the placements of its widgets. The constructor starts the placement list
 * empty, so a new grid has a non-null list until the setter replaces it.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A grid of widgets.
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
            set { SetProperty(ref _name, value); }
        }

        public virtual ObservableCollection<WidgetWidgetGrid> WidgetWidgetGrids { get; set; }
    }
}
