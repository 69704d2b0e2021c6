/*
 * Builds a DevExpress ThemePalette named "CommonVSLightPurple" that overrides twelve colour keys:
 * the main purple accent, a lighter shade for Backstage buttons, delimiter and hover, a darker
 * shade for the Backstage editor and selection, and a pale purple shared by hover background and
 * border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSLightPurplePalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSLight";

        public CommonVSLightPurplePalette() : base("CommonVSLightPurple")
        {
            // Each string is "#AARRGGBB" with FF alpha, so every colour is opaque; ColorConverter
            // returns object, hence the cast, and malformed text would throw.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFBB16E0"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFBB16E0"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFBB16E0"));
            this.SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF81009E"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF81009E"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFEDC9F5"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFEDC9F5"));
        }
    }
}
