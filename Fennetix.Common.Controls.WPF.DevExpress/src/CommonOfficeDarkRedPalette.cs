/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkRed whose constructor sets eight named
 * colors to opaque values parsed from "#AARRGGBB" strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkRedPalette : ThemePalette
    {
        /// <summary>
        /// A read-only string set by its initializer, distinct from the palette name given to the
        /// base.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkRedPalette() : base("CommonOfficeDarkRed")
        {
            // ConvertFromString returns object, hence the unboxing cast. A malformed string would
            // throw and abort construction. "#FFB83D3D" is red 184, green 61, blue 61.
            SetColor("Backstage.Focused", (Color) ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Backstage.HoverBackground", (Color) ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Focused", (Color) ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Backstage.SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF992626"));
            // Hover and selection each reuse one value for background and border.
            SetColor("HoverBackground", (Color) ColorConverter.ConvertFromString("#FF544A4A"));
            SetColor("HoverBorder", (Color) ColorConverter.ConvertFromString("#FF544A4A"));
            SetColor("SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF6E6363"));
            SetColor("SelectionBorder", (Color) ColorConverter.ConvertFromString("#FF6E6363"));
        }
    }
}
