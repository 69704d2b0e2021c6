/*
 * Places one widget on one grid, linking WidgetGrid to Widget. It holds the widget's X and Y
 * position, its optimal width and height, and optional New minimum and maximum sizes. Both the ids
 * and the navigation properties are kept, and every scalar goes through the base entity's
 * SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A widget's place and size on a grid.
    /// </summary>
    public class WidgetWidgetGrid : BaseEntity
    {
        /// <summary>
        /// The four New limits are nullable, so a placement may leave any of them unset, unlike the
        /// plain int limits of Widget.
        /// </summary>
        private int? _newMaxHeight;
        private int? _newMaxWidth;
        private int? _newMinHeight;
        private int? _newMinWidth;
        private int _optimalHeight;
        private int _optimalWidth;
        private int _widgetGridId;
        private int? _widgetId;
        private int _widgetX;
        private int _widgetY;

        public int? NewMaxHeight
        {
            get { return _newMaxHeight; }
            set { SetProperty(ref _newMaxHeight, value); }
        }

        public int? NewMaxWidth
        {
            get { return _newMaxWidth; }
            set { SetProperty(ref _newMaxWidth, value); }
        }

        public int? NewMinHeight
        {
            get { return _newMinHeight; }
            set { SetProperty(ref _newMinHeight, value); }
        }

        public int? NewMinWidth
        {
            get { return _newMinWidth; }
            set { SetProperty(ref _newMinWidth, value); }
        }

        public int OptimalHeight
        {
            get { return _optimalHeight; }
            set { SetProperty(ref _optimalHeight, value); }
        }

        public int OptimalWidth
        {
            get { return _optimalWidth; }
            set { SetProperty(ref _optimalWidth, value); }
        }

        /// <summary>
        /// The grid id is required while WidgetId is nullable, so a placement always belongs to a
        /// grid but may have no widget.
        /// </summary>
        public int WidgetGridId
        {
            get { return _widgetGridId; }
            set { SetProperty(ref _widgetGridId, value); }
        }

        public int? WidgetId
        {
            get { return _widgetId; }
            set { SetProperty(ref _widgetId, value); }
        }

        public int WidgetX
        {
            get { return _widgetX; }
            set { SetProperty(ref _widgetX, value); }
        }

        public int WidgetY
        {
            get { return _widgetY; }
            set { SetProperty(ref _widgetY, value); }
        }

        public virtual Widget Widget { get; set; }
        public virtual WidgetGrid WidgetGrid { get; set; }
    }
}
