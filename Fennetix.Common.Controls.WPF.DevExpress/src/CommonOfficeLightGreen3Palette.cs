/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightGreen3 whose constructor overrides
 * twelve named colors with opaque values parsed from hex strings. Backstage keys, focus and the
 * header-button hover get dark shades, and hover and selection get pale tints.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightGreen3Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string given by its initializer; nothing in the constructor reads it, and it
        /// differs from the palette name passed to the base.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightGreen3Palette() : base("CommonOfficeLightGreen3")
        {
            // "#FF427321" gives alpha 255, red 66, green 115, blue 33; the backstage window
            // background and Focused share it.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF427321"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF427321"));
            // Delimiter, backstage hover and header-button hover share a darker shade.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF2D5C0E"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF2D5C0E"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF2D5C0E"));
            // Backstage button, editor and selection backgrounds share the darkest shade.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF1E4A00"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF1E4A00"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF1E4A00"));
            // Hover and selection each set background and border to the same light tint.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFEAF7E1"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFEAF7E1"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFDCF0CE"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFDCF0CE"));
        }
    }
}
