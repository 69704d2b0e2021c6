/*
 * Builds a DevExpress ThemePalette named "CommonVSLightOrange" that overrides twelve colour keys:
 * the main orange accent, a lighter shade for Backstage buttons, delimiter and hover, a darker
 * shade for the Backstage editor and selection, and a pale orange shared by hover background and
 * border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightOrangePalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightOrangePalette() : base("CommonVSLightOrange")
        {
            // Each string is "#AARRGGBB" with FF alpha, so every colour is opaque; ColorConverter
            // returns object, hence the cast, and malformed text would throw.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE06A16"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF5DBC9"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF5DBC9"));
        }
    }
}
