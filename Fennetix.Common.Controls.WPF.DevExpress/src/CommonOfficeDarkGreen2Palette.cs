/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkGreen2 whose constructor overrides eight
 * named colors with opaque values parsed from hex strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkGreen2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string given by its initializer; it plays no part in the base call, which
        /// names the palette CommonOfficeDarkGreen2.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkGreen2Palette() : base("CommonOfficeDarkGreen2")
        {
            // The three focus and backstage-hover keys get one accent: "#FF6EB83D" is red 110,
            // green 184, blue 61 at full alpha.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FF6EB83D"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF6EB83D"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF6EB83D"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF549926"));
            // Hover and selection each use one value for both background and border.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF4E544A"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF4E544A"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF676E63"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF676E63"));
        }
    }
}
