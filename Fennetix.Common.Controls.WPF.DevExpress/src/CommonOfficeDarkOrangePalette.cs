/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkOrange whose constructor overrides eight
 * named colors with opaque values parsed from hex strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkOrangePalette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; nothing in the constructor reads it.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkOrangePalette() : base("CommonOfficeDarkOrange")
        {
            // One accent covers backstage focus, backstage hover and focus: "#FFB8563D" is alpha
            // 255, red 184, green 86, blue 61.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FFB8563D"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB8563D"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFB8563D"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF993D26"));
            // Hover and selection each give background and border the same value.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF544C4A"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF544C4A"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF6E6563"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF6E6563"));
        }
    }
}
