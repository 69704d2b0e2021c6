/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkPurple whose constructor sets eight named
 * colors to opaque values parsed from hex strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkPurplePalette : ThemePalette
    {
        /// <summary>
        /// A read-only string given by its initializer; it differs from the palette name passed to
        /// the base.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkPurplePalette() : base("CommonOfficeDarkPurple")
        {
            // The cast unboxes ConvertFromString's object result. "#FFB83DB4" gives red 184, green
            // 61, blue 180 at full alpha.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FFB83DB4"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB83DB4"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFB83DB4"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF992695"));
            // Background and border share one value, first for hover, then for selection.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF544A54"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF544A54"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF6E636E"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF6E636E"));
        }
    }
}
