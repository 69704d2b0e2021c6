/*
 * Defines four DevExpress theme palettes. Each is a ThemePalette subclass whose constructor passes
 * its own identifier to the base constructor and then assigns nine named colors through SetColor.
 * All four use the same layout. One value fills the focus and backstage focus and hover slots. Two
 * further values fill backstage selection and the backstage window background. Two more are each
 * shared by a background and border pair. The colors are parsed from hex strings during
 * construction, so a palette is fully populated once its constructor returns.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    public class CommonOfficeDarkGreen4Palette : ThemePalette
    {
        /// <summary>
        /// This is a plain property of this class, not passed to the base constructor, and it holds
        /// the same value in all four classes here.
        /// </summary>
        public string PreferredTheme { get; } = "CommonOfficeDark";
        /// <summary>
        /// Only the string given to base differs per class; PreferredTheme stays the same.
        /// </summary>
        public CommonOfficeDarkGreen4Palette()
            : base("CommonOfficeDarkGreen4")
        {
            // Each string uses the #AARRGGBB form, where a leading FF means fully opaque.
            // ConvertFromString returns object, so the cast to Color is required. A malformed
            // string would throw while the palette is being constructed.
            SetColor("Backstage.Focused", ((Color)ColorConverter.ConvertFromString("#FF6EB83D")));
            SetColor("Backstage.HoverBackground", ((Color)ColorConverter.ConvertFromString("#FF6EB83D")));
            // This holds the same value as the two backstage entries above, so a change to the
            // accent must be made in all three calls.
            SetColor("Focused", ((Color)ColorConverter.ConvertFromString("#FF6EB83D")));
            SetColor("Backstage.SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF549926")));
            SetColor("Backstage.Window.Background", ((Color)ColorConverter.ConvertFromString("#FF38661A")));
            // Hover background and border get one value here; changing only one of them would give
            // hovered items a distinct border.
            SetColor("HoverBackground", ((Color)ColorConverter.ConvertFromString("#FF4E544A")));
            SetColor("HoverBorder", ((Color)ColorConverter.ConvertFromString("#FF4E544A")));
            // Selection background and border likewise share a single value.
            SetColor("SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF676E63")));
            SetColor("SelectionBorder", ((Color)ColorConverter.ConvertFromString("#FF676E63")));
        }
    }

    /// <summary>
    /// This uses the same nine keys in the same order as the green palette and differs only in its
    /// identifier and color values.
    /// </summary>
    public class CommonOfficeDarkPurple2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeDark";
        public CommonOfficeDarkPurple2Palette()
            : base("CommonOfficeDarkPurple2")
        {
            // These three accent slots share one value, as in the other palettes.
            SetColor("Backstage.Focused", ((Color)ColorConverter.ConvertFromString("#FFB83DB4")));
            SetColor("Backstage.HoverBackground", ((Color)ColorConverter.ConvertFromString("#FFB83DB4")));
            SetColor("Focused", ((Color)ColorConverter.ConvertFromString("#FFB83DB4")));
            SetColor("Backstage.SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF992695")));
            SetColor("Backstage.Window.Background", ((Color)ColorConverter.ConvertFromString("#FF661A63")));
            SetColor("HoverBackground", ((Color)ColorConverter.ConvertFromString("#FF544A54")));
            SetColor("HoverBorder", ((Color)ColorConverter.ConvertFromString("#FF544A54")));
            SetColor("SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF6E636E")));
            SetColor("SelectionBorder", ((Color)ColorConverter.ConvertFromString("#FF6E636E")));
        }
    }

    /// <summary>
    /// This follows the same slot layout; keep its keys in step with the other classes when one is
    /// added or renamed.
    /// </summary>
    public class CommonOfficeDarkOrange2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeDark";
        public CommonOfficeDarkOrange2Palette()
            : base("CommonOfficeDarkOrange2")
        {
            SetColor("Backstage.Focused", ((Color)ColorConverter.ConvertFromString("#FFB8563D")));
            SetColor("Backstage.HoverBackground", ((Color)ColorConverter.ConvertFromString("#FFB8563D")));
            SetColor("Focused", ((Color)ColorConverter.ConvertFromString("#FFB8563D")));
            SetColor("Backstage.SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF993D26")));
            SetColor("Backstage.Window.Background", ((Color)ColorConverter.ConvertFromString("#FF66291A")));
            SetColor("HoverBackground", ((Color)ColorConverter.ConvertFromString("#FF544C4A")));
            SetColor("HoverBorder", ((Color)ColorConverter.ConvertFromString("#FF544C4A")));
            SetColor("SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF6E6563")));
            SetColor("SelectionBorder", ((Color)ColorConverter.ConvertFromString("#FF6E6563")));
        }
    }

    /// <summary>
    /// This is also the same layout, with its own identifier and nine color values.
    /// </summary>
    public class CommonOfficeDarkBrown2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeDark";
        public CommonOfficeDarkBrown2Palette()
            : base("CommonOfficeDarkBrown2")
        {
            SetColor("Backstage.Focused", ((Color)ColorConverter.ConvertFromString("#FFB8703D")));
            SetColor("Backstage.HoverBackground", ((Color)ColorConverter.ConvertFromString("#FFB8703D")));
            SetColor("Focused", ((Color)ColorConverter.ConvertFromString("#FFB8703D")));
            SetColor("Backstage.SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF995626")));
            SetColor("Backstage.Window.Background", ((Color)ColorConverter.ConvertFromString("#FF663A1A")));
            SetColor("HoverBackground", ((Color)ColorConverter.ConvertFromString("#FF544E4A")));
            SetColor("HoverBorder", ((Color)ColorConverter.ConvertFromString("#FF544E4A")));
            SetColor("SelectionBackground", ((Color)ColorConverter.ConvertFromString("#FF6E6863")));
            SetColor("SelectionBorder", ((Color)ColorConverter.ConvertFromString("#FF6E6863")));
        }
    }
}
