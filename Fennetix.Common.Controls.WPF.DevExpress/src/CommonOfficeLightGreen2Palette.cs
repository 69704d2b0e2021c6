/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightGreen2 whose constructor overrides
 * twelve named colors with opaque values parsed from hex strings. Deep greens fill the backstage
 * keys, focus and the header-button hover, while pale greens fill hover and selection.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightGreen2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; the constructor does not use it, and the
        /// base call alone names the palette.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightGreen2Palette() : base("CommonOfficeLightGreen2")
        {
            // The base constructor has already run here. "#FF217343" parses to alpha 255, red 33,
            // green 115, blue 67, and is used for both the backstage window and Focused.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF217343"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF217343"));
            // Three keys share this shade: delimiter, backstage hover and header-button hover.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF0E5C2F"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E5C2F"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E5C2F"));
            // Backstage button, editor and selection backgrounds share one value.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF004A1F"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF004A1F"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF004A1F"));
            // Each light tint is written to both background and border, first for hover, then for
            // selection.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE1F7EA"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFE1F7EA"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCEF0DC"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCEF0DC"));
        }
    }
}
