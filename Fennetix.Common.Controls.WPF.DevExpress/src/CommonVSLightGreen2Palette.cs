/*
 * Builds a DevExpress ThemePalette named "CommonVSLightGreen2" that overrides twelve colour keys:
 * the main green accent, a lighter shade for Backstage buttons, delimiter, hover and the hover
 * border, a darker shade for the Backstage editor and selection, and a pale green hover
 * background.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightGreen2Palette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightGreen2Palette() : base("CommonVSLightGreen2")
        {
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            // Unlike CommonVSLightGreenPalette, the hover border reuses the Backstage button shade
            // instead of matching the pale hover background.
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF67E016"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFDBF5C9"));
        }
    }
}
