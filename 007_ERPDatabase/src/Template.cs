using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Template : BaseEntity
    {
        private string _colors;
        private bool _isCustomTitleBar;
        private string _titleBar;

        public string Colors
        {
            get { return _colors; }
            set { SetProperty(ref _colors, value, nameof(Colors)); }
        }

        public bool IsCustomTitleBar
        {
            get { return _isCustomTitleBar; }
            set { SetProperty(ref _isCustomTitleBar, value, nameof(IsCustomTitleBar)); }
        }

        public string TitleBar
        {
            get { return _titleBar; }
            set { SetProperty(ref _titleBar, value, nameof(TitleBar)); }
        }
    }
}
