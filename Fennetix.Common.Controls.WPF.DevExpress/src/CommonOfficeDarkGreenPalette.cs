/*
 * Builds a DevExpress ThemePalette named CommonOfficeDarkGreen whose constructor sets eight named
 * colors to opaque values parsed from "#AARRGGBB" strings.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkGreenPalette : ThemePalette
    {
        /// <summary>
        /// A read-only string set by its initializer, kept apart from the palette name passed to
        /// the base.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";

        public CommonOfficeDarkGreenPalette() : base("CommonOfficeDarkGreen")
        {
            // The base constructor has already run when these calls start. "#FF3DB876" parses to
            // red 61, green 184, blue 118 with alpha 255.
            SetColor("Backstage.Focused", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Backstage.HoverBackground", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Focused", (Color) ColorConverter.ConvertFromString("#FF3DB876"));
            SetColor("Backstage.SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF26995C"));
            // Background and border keys for hover, and likewise for selection, share a value.
            SetColor("HoverBackground", (Color) ColorConverter.ConvertFromString("#FF4A544F"));
            SetColor("HoverBorder", (Color) ColorConverter.ConvertFromString("#FF4A544F"));
            SetColor("SelectionBackground", (Color) ColorConverter.ConvertFromString("#FF636E68"));
            SetColor("SelectionBorder", (Color) ColorConverter.ConvertFromString("#FF636E68"));
        }
    }
}
