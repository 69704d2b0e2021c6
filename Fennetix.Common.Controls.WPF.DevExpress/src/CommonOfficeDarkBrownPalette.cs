/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkBrown and, in its constructor, sets eight
 * named colors to opaque values parsed from hex strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkBrownPalette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; no code shown here reads it, and it is not
        /// the palette's own name.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkBrownPalette() : base("CommonOfficeDarkBrown")
        {
            // Focus and backstage hover share one accent color. "#FFB8703D" parses to alpha 255,
            // red 184, green 112, blue 61.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FFB8703D"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB8703D"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFB8703D"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF995626"));
            // Hover and selection each set their background and border to the same value.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF544E4A"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF544E4A"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF6E6863"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF6E6863"));
        }
    }
}
