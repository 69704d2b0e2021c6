using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class WidgetWidgetGrid : BaseEntity
    {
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
            set { SetProperty(ref _newMaxHeight, value, nameof(NewMaxHeight)); }
        }

        public int? NewMaxWidth
        {
            get { return _newMaxWidth; }
            set { SetProperty(ref _newMaxWidth, value, nameof(NewMaxWidth)); }
        }

        public int? NewMinHeight
        {
            get { return _newMinHeight; }
            set { SetProperty(ref _newMinHeight, value, nameof(NewMinHeight)); }
        }

        public int? NewMinWidth
        {
            get { return _newMinWidth; }
            set { SetProperty(ref _newMinWidth, value, nameof(NewMinWidth)); }
        }

        public int OptimalHeight
        {
            get { return _optimalHeight; }
            set { SetProperty(ref _optimalHeight, value, nameof(OptimalHeight)); }
        }

        public int OptimalWidth
        {
            get { return _optimalWidth; }
            set { SetProperty(ref _optimalWidth, value, nameof(OptimalWidth)); }
        }

        public int WidgetGridId
        {
            get { return _widgetGridId; }
            set { SetProperty(ref _widgetGridId, value, nameof(WidgetGridId)); }
        }

        public int? WidgetId
        {
            get { return _widgetId; }
            set { SetProperty(ref _widgetId, value, nameof(WidgetId)); }
        }

        public int WidgetX
        {
            get { return _widgetX; }
            set { SetProperty(ref _widgetX, value, nameof(WidgetX)); }
        }

        public int WidgetY
        {
            get { return _widgetY; }
            set { SetProperty(ref _widgetY, value, nameof(WidgetY)); }
        }

        public virtual Widget Widget { get; set; }
        public virtual WidgetGrid WidgetGrid { get; set; }
    }
}
