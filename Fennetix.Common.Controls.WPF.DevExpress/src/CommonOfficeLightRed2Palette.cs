/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightRed2 whose constructor overrides twelve
 * named colors with opaque values parsed from hex strings. Dark reds go to the backstage keys,
 * focus and the header-button hover, while pale reds go to hover and selection.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightRed2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; it is unused by the constructor and
        /// separate from the palette name passed to the base.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightRed2Palette() : base("CommonOfficeLightRed2")
        {
            // The base constructor has run first. "#FF732121" gives alpha 255, red 115, green 33,
            // blue 33, used for both the backstage window background and Focused.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF732121"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF732121"));
            // Three keys share this darker shade: delimiter, backstage hover and header-button
            // hover.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF5C0E0E"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C0E0E"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C0E0E"));
            // Backstage button, editor and selection backgrounds share one value.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF4A0000"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF4A0000"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF4A0000"));
            // Hover and selection each write their light tint to both background and border.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF7E1E1"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF7E1E1"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFF0CECE"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFF0CECE"));
        }
    }
}
