// Stand-in for DevExpress.Xpf.Core.ApplicationThemeHelper, which NuGet does not serve here: holds the name of the theme the application shows.
using System;

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        private static string _applicationThemeName;

        /// <summary>The applied theme; only a registered theme's name is taken.</summary>
        public static string ApplicationThemeName
        {
            get => _applicationThemeName;
            set
            {
                if (value != null && Theme.FindTheme(value) == null)
                    throw new ArgumentException($"No theme named '{value}' is registered.", nameof(value));
                _applicationThemeName = value;
            }
        }
    }
}
