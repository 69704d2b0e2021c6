/*
 * Keeps one user's layout of a widget placed on a grid, tied to a WidgetWidgetGrid record: an
 * optional filter item, optional new X and Y coordinates, and a required width and height. Setters
 * pass each backing field by ref to the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A user's position, size and filter of a widget on a grid.
    /// </summary>
    public class UserWidgetWidgetGrid : BaseEntity
    {
        private int? _filterItemId;
        /// <summary>
        /// NewWidgetX and NewWidgetY are nullable, so null means no coordinate is stored, whereas
        /// UserWidth and UserHeight read 0 until they are set.
        /// </summary>
        private int? _newWidgetX;
        private int? _newWidgetY;
        private int _userHeight;
        private int? _userId;
        private int _userWidth;
        private int _widgetWidgetGridId;

        public int? FilterItemId
        {
            get { return _filterItemId; }
            set { SetProperty(ref _filterItemId, value); }
        }

        public int? NewWidgetX
        {
            get { return _newWidgetX; }
            set { SetProperty(ref _newWidgetX, value); }
        }

        public int? NewWidgetY
        {
            get { return _newWidgetY; }
            set { SetProperty(ref _newWidgetY, value); }
        }

        public int UserHeight
        {
            get { return _userHeight; }
            set { SetProperty(ref _userHeight, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public int UserWidth
        {
            get { return _userWidth; }
            set { SetProperty(ref _userWidth, value); }
        }

        public int WidgetWidgetGridId
        {
            get { return _widgetWidgetGridId; }
            set { SetProperty(ref _widgetWidgetGridId, value); }
        }

        public virtual WidgetWidgetGrid WidgetWidgetGrid { get; set; }
    }
}
