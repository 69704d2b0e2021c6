/*
 * Builds a DevExpress ThemePalette named "CommonVSLightGreen" that overrides twelve colour keys:
 * the main green accent, a lighter shade for Backstage buttons, delimiter and hover, a darker
 * shade for the Backstage editor and selection, and a pale green shared by hover background and
 * border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightGreenPalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightGreenPalette() : base("CommonVSLightGreen")
        {
            // Each string is "#AARRGGBB" with FF alpha, so every colour is opaque; ColorConverter
            // returns object, hence the cast, and malformed text would throw.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFDBF5C9"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFDBF5C9"));
        }
    }
}
