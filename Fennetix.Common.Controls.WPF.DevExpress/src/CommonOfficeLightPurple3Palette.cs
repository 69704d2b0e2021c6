/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightPurple3 whose constructor overrides
 * twelve named colors with opaque values parsed from hex strings. Backstage keys, focus and the
 * header-button hover take dark shades, and hover and selection take light tints.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightPurple3Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string set by its initializer; the constructor ignores it, and the base call
        /// alone gives the palette its name.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightPurple3Palette() : base("CommonOfficeLightPurple3")
        {
            // "#FF642173" parses to alpha 255, red 100, green 33, blue 115, and is shared by the
            // backstage window background and Focused.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF642173"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF642173"));
            // Delimiter, backstage hover and header-button hover share the next shade down.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF4E0E5C"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF4E0E5C"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF4E0E5C"));
            // Backstage button, editor and selection backgrounds share the deepest value.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF3C004A"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF3C004A"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF3C004A"));
            // Hover and selection each use one tint for both background and border.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF3E1F7"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF3E1F7"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFEACEF0"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFEACEF0"));
        }
    }
}
