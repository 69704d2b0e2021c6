/*
 * Builds a DevExpress ThemePalette named "CommonVSLightBlue" that overrides twelve colour keys:
 * the main blue accent, a lighter shade for Backstage buttons, delimiter and hover, a darker shade
 * for the Backstage editor and selection, and a pale blue shared by hover background and border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightBluePalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightBluePalette() : base("CommonVSLightBlue")
        {
            // Each string is "#AARRGGBB" with FF alpha, so every colour is opaque; ColorConverter
            // returns object, hence the cast, and malformed text would throw.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF005F9E"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF005F9E"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFC9E3F5"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFC9E3F5"));
        }
    }
}
