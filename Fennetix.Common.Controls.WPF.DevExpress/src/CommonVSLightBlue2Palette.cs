/*
 * Builds a DevExpress ThemePalette named "CommonVSLightBlue2" that overrides twelve colour keys:
 * the main blue accent, a lighter shade for Backstage buttons, delimiter, hover and the hover
 * border, a darker shade for the Backstage editor and selection, and a pale blue hover background.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightBlue2Palette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightBlue2Palette() : base("CommonVSLightBlue2")
        {
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            // Unlike CommonVSLightBluePalette, the hover border reuses the Backstage button shade
            // instead of matching the pale hover background.
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF168FE0"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF005F9E"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF005F9E"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFC9E3F5"));
        }
    }
}
