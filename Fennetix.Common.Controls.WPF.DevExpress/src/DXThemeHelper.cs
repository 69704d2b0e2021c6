/*
 * Applies DevExpress application themes made by pairing an accent palette with a base theme, both
 * looked up by name. Init fills the CommonThemes and CommonPalettes registries, applies the
 * current ThemeScheme choice, then follows ThemeScheme changes. Every overload ends in
 * SetTheme(string, string), which registers each pairing once and switches ApplicationThemeName to
 * it.
 */
using Fennetix.Common.Controls.WPF.Themes;

using DevExpress.Xpf.Core;

using System;
using System.Linq;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class DXThemeHelper
    {
        public const string DXVersion = "21.2";
            
        public static void Init()
        {
            // Both registries must be filled before SetCurrentTheme, since SetTheme indexes them
            // by name.
            CommonThemes.Init();
            CommonPalettes.Init();

            SetCurrentTheme();
            ThemeScheme.ThemeSchemeChanged += ThemeScheme_ThemeSchemeChanged;
        }

        public static void SetTheme(string accentColorsName, string baseColorsName)
        {
            // Names are joined with no separator: accent "A" with base "B" gives "AB".
            string desiredThemeName = accentColorsName + baseColorsName;

            // A combined theme is created only on the first request for its name; later calls
            // reuse the registered one.
            if (!Theme.Themes.Any(t => t.Name == desiredThemeName))
            {
                Theme colorTheme = CommonThemes.Themes[baseColorsName];

                Theme.RegisterTheme(Theme.CreateTheme(CommonPalettes.Palettes[accentColorsName], colorTheme, null, null, null, null, null, null));
            }

            ApplicationThemeHelper.ApplicationThemeName = desiredThemeName;
        }
        
        public static void SetTheme(AccentColorScheme accentColors, BaseColorScheme baseColors)
        {
            SetTheme(accentColors.Name, baseColors.Name);
        }

        public static void SetCurrentTheme()
        {
            SetTheme(ThemeScheme.CurrentAccentColorScheme, ThemeScheme.CurrentBaseColorScheme);
        }

        private static void ThemeScheme_ThemeSchemeChanged(object sender, EventArgs e)
        {
            SetCurrentTheme();
        }

        public static void SetThemeAccent(AccentColorScheme accentColors)
        {
            SetTheme(accentColors, ThemeScheme.CurrentBaseColorScheme);
        }

        public static void SetThemeBase(BaseColorScheme baseColors)
        {
            SetTheme(ThemeScheme.CurrentAccentColorScheme, baseColors);
        }
    }
}
