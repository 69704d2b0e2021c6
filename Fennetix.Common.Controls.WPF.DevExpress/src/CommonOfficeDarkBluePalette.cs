/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkBlue whose constructor replaces eight
 * named colors with opaque values parsed from "#AARRGGBB" strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkBluePalette : ThemePalette
    {
        /// <summary>
        /// A read-only string set by its initializer; it is separate from the palette name given to
        /// the base constructor.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkBluePalette() : base("CommonOfficeDarkBlue")
        {
            // The cast unboxes the object that ConvertFromString returns. A malformed string would
            // throw here and stop construction. Three keys share "#FF3D6EB8", which is red 61,
            // green 110, blue 184.
            SetColor("Backstage.Focused", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF3D6EB8"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF265499"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF4A4E54"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF4A4E54"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF63676E"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF63676E"));
        }
    }
}
