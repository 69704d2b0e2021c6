using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public int MinWidth
        {
            get { return _minWidth; }
            set { SetProperty(ref _minWidth, value, nameof(MinWidth)); }
        }

        public int MinHeight
        {
            get { return _minHeight; }
            set { SetProperty(ref _minHeight, value, nameof(MinHeight)); }
        }

        public int MaxWidth
        {
            get { return _maxWidth; }
            set { SetProperty(ref _maxWidth, value, nameof(MaxWidth)); }
        }

        public int MaxHeight
        {
            get { return _maxHeight; }
            set { SetProperty(ref _maxHeight, value, nameof(MaxHeight)); }
        }
    }
}
