/*
 * Defines thirteen DevExpress ThemePalette subclasses. Each constructor passes a palette name to
 * the base class, then assigns a fixed set of named colors through SetColor. Every color is
 * written as an eight-digit #AARRGGBB string, which WPF's ColorConverter parses during
 * construction, so the parsing runs again for each new instance. Seven classes carry a
 * PreferredTheme of "CommonVSDark" and six carry "CommonOfficeLight"; that value is only stored
 * and is not passed to the base constructor. The classes share no state and need no call order,
 * since constructing one fully populates it.
 */
using DevExpress.Xpf.Core;
using System.Windows.Media;


namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    /// <summary>
    /// Sets eleven keys from three accent values plus one shared hover value. #FFA700CC covers the
    /// backstage window, focus, selection and header-button selection. #FFBE17E3 covers backstage
    /// buttons, delimiter and hover, and is higher in every channel (BE&gt;A7, 17&gt;00, E3&gt;CC).
    /// #FF81009E covers backstage selection and is lower in R and B.
    /// </summary>
    public class CommonVSDarkPurplePalette : ThemePalette
    {
        /// <summary>
        /// Read-only auto-property fixed when the object is created. It is kept apart from the name
        /// passed to base, so editing it does not rename the palette.
        /// </summary>
        public string PreferredTheme { get; } = "CommonVSDark";

        /// <summary>
        /// The string given to base is the palette's own name. Every class in this file passes a
        /// different one, each equal to its class name without the Palette suffix, so a new palette
        /// needs a name not already used here.
        /// </summary>
        public CommonVSDarkPurplePalette() : base("CommonVSDarkPurple")
        {
            // ConvertFromString returns an object that the cast unboxes to Color. For example,
            // "#FFA700CC" yields A=255 (fully opaque), R=167, G=0, B=204. A string it cannot parse
            // throws at this point, so the constructor never finishes.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF81009E"));
            // Hover background and hover border share #FF403E40. This is the only difference from
            // CommonVSDarkPurple2Palette, where HoverBorder joins the accent group and
            // HoverBackground gets #FF490359.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF403E40"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF403E40"));
        }
    }

    /// <summary>
    /// Uses the same eleven keys and grouping as CommonVSDarkPurplePalette. #FFCC5500 is the
    /// accent, #FFE36C17 (higher in each channel) covers backstage buttons, delimiter and hover,
    /// and #FF9E4200 (lower in R and G) covers backstage selection.
    /// </summary>
    public class CommonVSDarkOrangePalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkOrangePalette() : base("CommonVSDarkOrange")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            // Hover background and border both use #FF403F3E. CommonVSDarkOrange2Palette repeats
            // every other value here and differs only in these two keys.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF403F3E"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF403F3E"));
        }
    }

    /// <summary>
    /// Like the other "2" dark palettes, this one moves HoverBorder into the accent group, so hover
    /// outlines match focus and selection, and gives HoverBackground a separate value.
    /// </summary>
    public class CommonVSDarkBlue2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkBlue2Palette() : base("CommonVSDarkBlue2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            // HoverBorder sits among the six accent calls here rather than beside HoverBackground.
            // Changing the accent therefore means editing all six of these lines to keep them
            // identical.
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF007ACC"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF1791E3"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF1791E3"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF1791E3"));
            // #FF005F9E is not above the accent #FF007ACC in any channel (R 00=00, G 5F<7A, B
            // 9E<CC), so backstage selection is the darkest of the three accent-family values.
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF005F9E"));
            // HoverBackground is the only key in this palette whose value appears just once.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF033759"));
        }
    }

    /// <summary>
    /// Follows the CommonVSDarkBlue2Palette layout: #FFCC0000 on six accent keys including
    /// HoverBorder, #FFE31717 on three backstage keys, #FF9E0000 on backstage selection and
    /// #FF590303 on hover background.
    /// </summary>
    public class CommonVSDarkRed2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkRed2Palette() : base("CommonVSDarkRed2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC0000"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE31717"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE31717"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE31717"));
            // The backstage selection value keeps the accent's zero G and B channels and lowers R
            // from CC to 9E.
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E0000"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF590303"));
        }
    }

    /// <summary>
    /// Same eleven keys and grouping as CommonVSDarkBlue2Palette. Only the four distinct values
    /// change: #FF52CC00, #FF69E317, #FF3F9E00 and #FF255903.
    /// </summary>
    public class CommonVSDarkGreen2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkGreen2Palette() : base("CommonVSDarkGreen2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF52CC00"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF69E317"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF3F9E00"));
            // The hover background value differs from every accent-family value in this class, so
            // it is set on its own line rather than grouped with another key.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF255903"));
        }
    }

    /// <summary>
    /// Matches CommonVSDarkPurplePalette in nine of its eleven keys. HoverBorder uses the accent
    /// #FFA700CC instead of #FF403E40, and HoverBackground uses #FF490359.
    /// </summary>
    public class CommonVSDarkPurple2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkPurple2Palette() : base("CommonVSDarkPurple2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFA700CC"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFBE17E3"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF81009E"));
            // This hover value is the only color unique to this class compared with
            // CommonVSDarkPurplePalette.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF490359"));
        }
    }

    /// <summary>
    /// Matches CommonVSDarkOrangePalette except for HoverBorder, which takes the accent #FFCC5500,
    /// and HoverBackground, which becomes #FF592703.
    /// </summary>
    public class CommonVSDarkOrange2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonVSDark";

        public CommonVSDarkOrange2Palette() : base("CommonVSDarkOrange2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCC5500"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE36C17"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9E4200"));
            // This is the only key whose value is not also used by CommonVSDarkOrangePalette.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FF592703"));
        }
    }

    /// <summary>
    /// Light palettes set thirteen keys. They add Backstage.Editor.Background and
    /// Window.HeaderButton.HoverBackground, which none of the dark palettes here set.
    /// </summary>
    public class CommonOfficeLightBluePalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightBluePalette() : base("CommonOfficeLightBlue")
        {
            // #FF0077C6 covers the backstage window and focus. #FF2A90D4, higher in each channel
            // (2A>00, 90>77, D4>C6), covers the delimiter, backstage hover and header-button
            // hover. #FF01609F, lower in G and B, covers backstage buttons, editor, backstage
            // selection and header-button selection.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF0077C6"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF0077C6"));
            // Unlike the dark palettes, hover uses a pale value with every channel at or above CD,
            // and HoverBorder shares that value instead of matching the accent.
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE6F2FA"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFE6F2FA"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF2A90D4"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF2A90D4"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF2A90D4"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF01609F"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF01609F"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF01609F"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF01609F"));
            // Selection background and border share #FFCDE6F7, whose lowest channel is CD. Text
            // over a selection is therefore drawn on a light fill in this palette.
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCDE6F7"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCDE6F7"));
        }
    }

    /// <summary>
    /// Same thirteen keys and grouping as CommonOfficeLightBluePalette. #FFC60000 is the accent,
    /// #FFD42A2A the lighter group, #FF9F0101 the darker group, #FFFAE6E6 the hover value and
    /// #FFF7CDCD the selection value.
    /// </summary>
    public class CommonOfficeLightRedPalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightRedPalette() : base("CommonOfficeLightRed")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFC60000"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFC60000"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFFAE6E6"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFFAE6E6"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFD42A2A"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFD42A2A"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFD42A2A"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF9F0101"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF9F0101"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9F0101"));
            // Header-button selection reuses the darker backstage value, as it does in each of the
            // first five light palettes.
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9F0101"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFF7CDCD"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFF7CDCD"));
        }
    }

    /// <summary>
    /// Same thirteen-key layout. #FF4FC600 is the accent, and #FF6ED42A is higher than it in every
    /// channel (6E&gt;4F, D4&gt;C6, 2A&gt;00).
    /// </summary>
    public class CommonOfficeLightGreenPalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightGreenPalette() : base("CommonOfficeLightGreen")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF4FC600"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF4FC600"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFEEFAE6"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFEEFAE6"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF6ED42A"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF6ED42A"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF6ED42A"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF409F01"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF409F01"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF409F01"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF409F01"));
            // The selection pair #FFDEF7CD is paler than the hover value #FFEEFAE6 in neither
            // channel order, so the two remain distinct fills.
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFDEF7CD"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFDEF7CD"));
        }
    }

    /// <summary>
    /// Same thirteen-key layout with #FFA200C6 as the accent, #FFB52AD4 as the lighter group and
    /// #FF82019F as the darker group.
    /// </summary>
    public class CommonOfficeLightPurplePalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightPurplePalette() : base("CommonOfficeLightPurple")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFA200C6"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFA200C6"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFF6E6FA"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFF6E6FA"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFB52AD4"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB52AD4"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFB52AD4"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF82019F"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF82019F"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF82019F"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF82019F"));
            // Selection background and border are kept equal, as in every light palette here.
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFEFCDF7"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFEFCDF7"));
        }
    }

    /// <summary>
    /// Same thirteen-key layout with #FFC65200 as the accent, #FFD4712A as the lighter group and
    /// #FF9F4301 as the darker group.
    /// </summary>
    public class CommonOfficeLightOrangePalette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightOrangePalette() : base("CommonOfficeLightOrange")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FFC65200"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FFC65200"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFFAEEE6"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFFAEEE6"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FFD4712A"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFD4712A"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FFD4712A"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF9F4301"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF9F4301"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9F4301"));
            SetColor("Window.HeaderButton.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF9F4301"));
            // In each light palette, SelectionBackground and SelectionBorder share one value, so
            // changing one alone would give selected items a visible outline.
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFF7DECD"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFF7DECD"));
        }
    }
    /// <summary>
    /// Sets twelve keys. Window.HeaderButton.SelectionBackground is not set, so this palette does
    /// not override that key while the first five light palettes do.
    /// </summary>
    public class CommonOfficeLightBlue2Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightBlue2Palette() : base("CommonOfficeLightBlue2")
        {
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF214373"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF214373"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE1EAF7"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFE1EAF7"));
            // The delimiter and hover group #FF0E2F5C is darker than the accent #FF214373 in every
            // channel (0E<21, 2F<43, 5C<73). This reverses the first five light palettes, where
            // that group is lighter than the accent.
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF0E2F5C"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E2F5C"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E2F5C"));
            // The darkest value, #FF001F4A, covers backstage buttons, editor and selection,
            // keeping the same three-key grouping as the other light palettes.
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF001F4A"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF001F4A"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF001F4A"));
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCEDCF0"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCEDCF0"));

        }
    }
    /// <summary>
    /// Sets the same twelve keys as CommonOfficeLightBlue2Palette and, like it, leaves
    /// Window.HeaderButton.SelectionBackground unset.
    /// </summary>
    public class CommonOfficeLightBlue3Palette : ThemePalette
    {
        public string PreferredTheme { get; } = "CommonOfficeLight";

        public CommonOfficeLightBlue3Palette() : base("CommonOfficeLightBlue3")
        {
            // Each value differs from its CommonOfficeLightBlue2Palette counterpart only in the G
            // channel. For example, #FF215273 versus #FF214373 and #FF0E3D5C versus #FF0E2F5C,
            // while A, R and B stay the same.
            SetColor("Backstage.Window.Background", (Color)ColorConverter.ConvertFromString("#FF215273"));
            SetColor("Focused", (Color)ColorConverter.ConvertFromString("#FF215273"));
            SetColor("HoverBackground", (Color)ColorConverter.ConvertFromString("#FFE1EEF7"));
            SetColor("HoverBorder", (Color)ColorConverter.ConvertFromString("#FFE1EEF7"));
            SetColor("Backstage.Delimiter", (Color)ColorConverter.ConvertFromString("#FF0E3D5C"));
            SetColor("Backstage.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E3D5C"));
            SetColor("Window.HeaderButton.HoverBackground", (Color)ColorConverter.ConvertFromString("#FF0E3D5C"));
            SetColor("Backstage.Button.Background", (Color)ColorConverter.ConvertFromString("#FF002C4A"));
            SetColor("Backstage.Editor.Background", (Color)ColorConverter.ConvertFromString("#FF002C4A"));
            SetColor("Backstage.SelectionBackground", (Color)ColorConverter.ConvertFromString("#FF002C4A"));
            // Selection uses #FFCEE2F0, again matching Blue2's #FFCEDCF0 except for G (E2 versus
            // DC).
            SetColor("SelectionBackground", (Color)ColorConverter.ConvertFromString("#FFCEE2F0"));
            SetColor("SelectionBorder", (Color)ColorConverter.ConvertFromString("#FFCEE2F0"));

        }
    }

}
