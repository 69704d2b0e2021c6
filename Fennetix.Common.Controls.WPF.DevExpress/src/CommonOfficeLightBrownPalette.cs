/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightBrown whose constructor overrides twelve
 * named colors with opaque values parsed from hex strings. Dark shades go to the backstage and the
 * header-button hover, and light tints go to hover and selection.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightBrownPalette : ThemePalette
    {
        /// <summary>
        /// A read-only string set by its initializer; it is kept apart from the palette name passed
        /// to the base and is unused in the constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightBrownPalette() : base("CommonOfficeLightBrown")
        {
            // ConvertFromString returns object, so the cast unboxes it. "#FF733121" gives red 115,
            // green 49, blue 33 at full alpha, shared with Focused.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF733121"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF733121"));
            // One shade serves as the delimiter, backstage hover and window header-button hover.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF5C1E0E"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C1E0E"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C1E0E"));
            // Backstage button, editor and selection backgrounds share the deepest shade.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF4A0F00"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF4A0F00"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF4A0F00"));
            // Hover and selection tints each cover background and border with one value.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF7E5E1"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF7E5E1"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFF0D5CE"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFF0D5CE"));
        }
    }
}
