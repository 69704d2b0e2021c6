/*
 * Builds a DevExpress ThemePalette named "CommonVSLightRed" that overrides twelve colour keys: the
 * main red accent, a lighter shade for Backstage buttons, delimiter and hover, a darker shade for
 * the Backstage editor and selection, and a pale red shared by hover background and border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightRedPalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightRedPalette() : base("CommonVSLightRed")
        {
            // Each string is "#AARRGGBB" with FF alpha, so every colour is opaque; ColorConverter
            // returns object, hence the cast, and malformed text would throw.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE01616"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE01616"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE01616"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF9E0000"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E0000"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF5C9C9"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF5C9C9"));
        }
    }
}
