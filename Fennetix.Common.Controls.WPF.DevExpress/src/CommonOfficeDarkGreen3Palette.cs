/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkGreen3 whose constructor overrides nine
 * named colors, including the backstage window background, with opaque values parsed from hex
 * strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkGreen3Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; the constructor does not use it, and the
        /// palette name comes only from the base call.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkGreen3Palette() : base("CommonOfficeDarkGreen3")
        {
            // ConvertFromString yields an object, so the cast unboxes it to Color. "#FF3DB876"
            // gives alpha 255, red 61, green 184, blue 118.
            SetColor("Backstage.Focused", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Backstage.HoverBackground", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Focused", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Backstage.SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF26995C"));
            // The backstage window background is set in this palette alongside the accent colors.
            SetColor("Backstage.Window.Background", (Color) ColorConverter.ConvertFromString("#FF1A663D"));
            SetColor("HoverBackground", (Color) ColorConverter.ConvertFromString("#FF4A544F"));
            SetColor("HoverBorder", (Color) ColorConverter.ConvertFromString("#FF4A544F"));
            SetColor("SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF636E68"));
            SetColor("SelectionBorder", (Color) ColorConverter.ConvertFromString("#FF636E68"));
        }
    }
}
