/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkBlue2 whose constructor replaces nine
 * named colors with fixed, fully opaque values parsed from hex strings. Every new instance repeats
 * the same parsing and ends up with the same color set.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkBlue2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; the constructor never reads it, and the
        /// palette name passed to the base stays CommonOfficeDarkBlue2.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkBlue2Palette() : base("CommonOfficeDarkBlue2")
        {
            // The base constructor runs first, so the palette name is set before any color.
            // ConvertFromString returns object, so the cast unboxes it: "#FF3D6EB8" gives alpha
            // 255, red 61, green 110, blue 184.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF265499"));
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF1A3866"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF4A4E54"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF4A4E54"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF63676E"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF63676E"));
        }
    }
}
