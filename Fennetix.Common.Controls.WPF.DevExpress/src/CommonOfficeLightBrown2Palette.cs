/*
 * Builds a DevExpress ThemePalette named CommonOfficeLightBrown2 whose constructor overrides
 * twelve named colors with opaque values parsed from hex strings. Strong brown shades go to the
 * backstage keys, the window header-button hover and focus. Pale tints go to hover and selection.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeLightBrown2Palette : ThemePalette
    {
        /// <summary>
        /// A read-only string fixed by its initializer; the constructor never reads it, and the
        /// palette name comes only from the base call.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightBrown2Palette() : base("CommonOfficeLightBrown2")
        {
            // The backstage window background and Focused share one value: "#FF734321" parses to
            // alpha 255, red 115, green 67, blue 33.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF734321"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF734321"));
            // The delimiter, backstage hover and header-button hover share the next, darker shade.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF5C2E0E"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C2E0E"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF5C2E0E"));
            // Backstage button, editor and selection backgrounds share the value with the lowest
            // channels in the set.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF4A1F00"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF4A1F00"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF4A1F00"));
            // Hover and selection use light tints, each written to both background and border so
            // the two keys match.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF7EAE1"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF7EAE1"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFF0DCCE"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFF0DCCE"));
        }
    }
}
