/*
 * A widget definition holds its name, a description, a resource key for its displayed name, and
 * the smallest and largest width and height it may take. Each field is private and changed only
 * through the base entity's SetProperty, so the class holds data and no layout logic.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A widget with its name and size limits.
    /// </summary>
    public class Widget : BaseEntity
    {
        private string _name;
        private string _description;
        private string _nameResourceKey;
        private int _minWidth;
        private int _minHeight;
        private int _maxWidth;
        private int _maxHeight;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        /// <summary>
        /// The size limits are plain ints with no unit or bound checked here; a placement on a grid
        /// keeps its own nullable New limits beside these.
        /// </summary>
        public int MinWidth
        {
            get { return _minWidth; }
            set { SetProperty(ref _minWidth, value); }
        }

        public int MinHeight
        {
            get { return _minHeight; }
            set { SetProperty(ref _minHeight, value); }
        }

        public int MaxWidth
        {
            get { return _maxWidth; }
            set { SetProperty(ref _maxWidth, value); }
        }

        public int MaxHeight
        {
            get { return _maxHeight; }
            set { SetProperty(ref _maxHeight, value); }
        }
    }
}
