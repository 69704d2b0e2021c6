/*
 * Builds a DevExpress ThemePalette named "CommonVSLightOrange2" that overrides twelve colour keys:
 * the main orange accent, a lighter shade for Backstage buttons, delimiter, hover and the hover
 * border, a darker shade for the Backstage editor and selection, and a pale orange hover
 * background.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightOrange2Palette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightOrange2Palette() : base("CommonVSLightOrange2")
        {
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            // Unlike CommonVSLightOrangePalette, the hover border reuses the Backstage button
            // shade instead of matching the pale hover background.
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF5DBC9"));
        }
    }
}
