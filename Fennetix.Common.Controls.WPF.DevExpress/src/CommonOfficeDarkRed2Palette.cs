/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkRed2 whose constructor overrides nine
 * named colors, including the backstage window background, with opaque values parsed from hex
 * strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkRed2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; the constructor does not read it, and the
        /// base call alone sets the palette name.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkRed2Palette() : base("CommonOfficeDarkRed2")
        {
            // The base constructor runs before these calls. "#FFB83D3D" parses to alpha 255, red
            // 184, green 61, blue 61, shared by three keys.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFB83D3D"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF992626"));
            // The backstage window background gets its own, darker value here.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF661A1A"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF544A4A"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF544A4A"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF6E6363"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF6E6363"));
        }
    }
}
