/*
 * Stores one template's colours as a single string, a custom-title-bar flag and a title bar
 * string, each set through SetProperty; nothing here parses Colors or ties TitleBar to the flag.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A template of colours and title bar.
    /// </summary>
    public class Template : BaseEntity
    {
        private string _colors;
        private bool _isCustomTitleBar;
        private string _titleBar;

        public string Colors
        {
            get { return _colors; }
            set { SetProperty(ref _colors, value); }
        }

        public bool IsCustomTitleBar
        {
            get { return _isCustomTitleBar; }
            set { SetProperty(ref _isCustomTitleBar, value); }
        }

        public string TitleBar
        {
            get { return _titleBar; }
            set { SetProperty(ref _titleBar, value); }
        }
    }
}
