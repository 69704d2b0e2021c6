/*
 * Builds a DevExpress ThemePalette named "CommonVSDarkGreen" whose constructor overrides eleven
 * colour keys with a green set: one main accent, a lighter shade for Backstage buttons, delimiter
 * and hover, a darker shade for Backstage selection, and a dark grey shared by hover background
 * and border.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonVSDarkGreenPalette : ThemePalette
    {
        /// <summary>
        /// Set once by its initializer and separate from the palette name passed to the base
        /// constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkGreenPalette() : base("CommonVSDarkGreen")
        {
            // ColorConverter parses "#AARRGGBB" text and returns object, hence the cast; malformed
            // text would throw and abort construction.
            this.SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            this.SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            this.SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            this.SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            this.SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            this.SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF3F403E"));
            this.SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF3F403E"));
        }
    }
}
