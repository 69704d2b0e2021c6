using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class UserWidgetWidgetGrid : BaseEntity
    {
        private int? _filterItemId;
        private int? _newWidgetX;
        private int? _newWidgetY;
        private int _userHeight;
        private int? _userId;
        private int _userWidth;
        private int _widgetWidgetGridId;

        public int? FilterItemId
        {
            get { return _filterItemId; }
            set { SetProperty(ref _filterItemId, value, nameof(FilterItemId)); }
        }

        public int? NewWidgetX
        {
            get { return _newWidgetX; }
            set { SetProperty(ref _newWidgetX, value, nameof(NewWidgetX)); }
        }

        public int? NewWidgetY
        {
            get { return _newWidgetY; }
            set { SetProperty(ref _newWidgetY, value, nameof(NewWidgetY)); }
        }

        public int UserHeight
        {
            get { return _userHeight; }
            set { SetProperty(ref _userHeight, value, nameof(UserHeight)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public int UserWidth
        {
            get { return _userWidth; }
            set { SetProperty(ref _userWidth, value, nameof(UserWidth)); }
        }

        public int WidgetWidgetGridId
        {
            get { return _widgetWidgetGridId; }
            set { SetProperty(ref _widgetWidgetGridId, value, nameof(WidgetWidgetGridId)); }
        }

        public virtual WidgetWidgetGrid WidgetWidgetGrid { get; set; }
    }
}
