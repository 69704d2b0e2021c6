/*
 * Builds 48 color palettes, turns each into a DevExpress theme derived from one of the four base
 * themes held by CommonThemes, registers that theme with DevExpress and records the palette in a
 * shared dictionary under a string key. Init is the only public entry point, and it runs every
 * registration in a fixed order: ten palettes on each VS base and fourteen on each Office base.
 * Palettes and the registered themes are process-wide static state, filled by a successful Init.
 * The base themes get their AssemblyName and registration only in CommonThemes.Init, which nothing
 * in this class calls, so running that step first is up to the caller.
 */
namespace Fennetix.Common.Controls.WPF.DevExpress.Themes
{
    using global::System.Collections.Generic;

    using global::DevExpress.Xpf.Core;

    /// <summary>
    /// All members are static; the class holds the palette keys and the one-time setup, and an
    /// instance carries no state of its own.
    /// </summary>
    public class CommonPalettes
    {
        /// <summary>
        /// Maps each key constant to the palette object that was passed to Theme.CreateTheme, so a
        /// lookup returns the same instance the registered theme was built from. It is empty until
        /// Init runs. The getter exposes the live dictionary, so callers can add or remove entries,
        /// and removing an entry here does not unregister its theme from DevExpress.
        /// </summary>
        public static Dictionary<string, ThemePalette> Palettes { get; } = new Dictionary<string, ThemePalette>();

        /// <summary>
        /// Keys for Palettes, where each value equals its identifier, for example CommonVSLightBlue
        /// is "CommonVSLightBlue". These strings are never passed to CreateTheme, so the registered
        /// theme's name does not come from them.
        /// </summary>
        public const string CommonVSLightBlue = "CommonVSLightBlue";
        public const string CommonVSLightRed = "CommonVSLightRed";
        public const string CommonVSLightGreen = "CommonVSLightGreen";
        public const string CommonVSLightPurple = "CommonVSLightPurple";
        public const string CommonVSLightOrange = "CommonVSLightOrange";
        public const string CommonVSLightBlue2 = "CommonVSLightBlue2";
        public const string CommonVSLightRed2 = "CommonVSLightRed2";
        public const string CommonVSLightGreen2 = "CommonVSLightGreen2";
        public const string CommonVSLightPurple2 = "CommonVSLightPurple2";
        public const string CommonVSLightOrange2 = "CommonVSLightOrange2";
        /// <summary>
        /// The VS Dark keys mirror the VS Light keys one for one: five colors, each with a second
        /// variant.
        /// </summary>
        public const string CommonVSDarkBlue = "CommonVSDarkBlue";
        public const string CommonVSDarkRed = "CommonVSDarkRed";
        public const string CommonVSDarkGreen = "CommonVSDarkGreen";
        public const string CommonVSDarkPurple = "CommonVSDarkPurple";
        public const string CommonVSDarkOrange = "CommonVSDarkOrange";
        public const string CommonVSDarkBlue2 = "CommonVSDarkBlue2";
        public const string CommonVSDarkRed2 = "CommonVSDarkRed2";
        public const string CommonVSDarkGreen2 = "CommonVSDarkGreen2";
        public const string CommonVSDarkPurple2 = "CommonVSDarkPurple2";
        public const string CommonVSDarkOrange2 = "CommonVSDarkOrange2";
        /// <summary>
        /// The Office sets are not symmetrical. Office Light has Blue3, Green3 and Purple3 but no
        /// Orange2, while Office Dark has Orange2 and Green through Green4 but no Blue3 or Purple3.
        /// Both sets hold fourteen keys, so a color in one set does not imply a matching key in the
        /// other.
        /// </summary>
        public const string CommonOfficeLightBlue = "CommonOfficeLightBlue";
        public const string CommonOfficeLightRed = "CommonOfficeLightRed";
        public const string CommonOfficeLightGreen = "CommonOfficeLightGreen";
        public const string CommonOfficeLightPurple = "CommonOfficeLightPurple";
        public const string CommonOfficeLightOrange = "CommonOfficeLightOrange";
        public const string CommonOfficeLightBlue2 = "CommonOfficeLightBlue2";
        public const string CommonOfficeLightBlue3 = "CommonOfficeLightBlue3";
        public const string CommonOfficeLightRed2 = "CommonOfficeLightRed2";
        public const string CommonOfficeLightGreen2 = "CommonOfficeLightGreen2";
        public const string CommonOfficeLightGreen3 = "CommonOfficeLightGreen3";
        public const string CommonOfficeLightPurple2 = "CommonOfficeLightPurple2";
        public const string CommonOfficeLightPurple3 = "CommonOfficeLightPurple3";
        public const string CommonOfficeLightBrown = "CommonOfficeLightBrown";
        public const string CommonOfficeLightBrown2 = "CommonOfficeLightBrown2";
        /// <summary>
        /// The Office Dark keys are declared out of color order (Green2 directly after Green),
        /// which matches the order in which InitPalettes registers them.
        /// </summary>
        public const string CommonOfficeDarkBlue = "CommonOfficeDarkBlue";
        public const string CommonOfficeDarkRed = "CommonOfficeDarkRed";
        public const string CommonOfficeDarkGreen = "CommonOfficeDarkGreen";
        public const string CommonOfficeDarkGreen2 = "CommonOfficeDarkGreen2";
        public const string CommonOfficeDarkPurple = "CommonOfficeDarkPurple";
        public const string CommonOfficeDarkOrange = "CommonOfficeDarkOrange";
        public const string CommonOfficeDarkBrown = "CommonOfficeDarkBrown";
        public const string CommonOfficeDarkBlue2 = "CommonOfficeDarkBlue2";
        public const string CommonOfficeDarkRed2 = "CommonOfficeDarkRed2";
        public const string CommonOfficeDarkGreen3 = "CommonOfficeDarkGreen3";
        public const string CommonOfficeDarkGreen4 = "CommonOfficeDarkGreen4";
        public const string CommonOfficeDarkPurple2 = "CommonOfficeDarkPurple2";
        public const string CommonOfficeDarkOrange2 = "CommonOfficeDarkOrange2";
        public const string CommonOfficeDarkBrown2 = "CommonOfficeDarkBrown2";

        /// <summary>
        /// Repeated calls are not handled. A second call sends the first palette's new theme to
        /// RegisterTheme again and then reaches Palettes.Add with a key already present, which
        /// throws ArgumentException.
        /// </summary>
        public static void Init()
        {
            InitPalettes();
        }

        /// <summary>
        /// Every block runs the same three steps: construct, create and register the theme, then
        /// record the palette. If a constructor or RegisterTheme throws, that key never reaches
        /// Palettes, while the blocks already run stay registered and recorded, so a failure midway
        /// leaves a partial set. Block order decides the order of registration with DevExpress; no
        /// block reads anything another block produced.
        /// </summary>
        private static void InitPalettes()
        {
            // One local is reused for every block, and each assignment creates a fresh palette
            // instance, so no two keys share a palette object.
            ThemePalette palette = new CommonVSLightBluePalette();
            // CreateTheme takes its base only from the second argument, here the CommonVSLight
            // field. The resulting theme is registered immediately and not stored in this class,
            // so afterwards it is reachable only through DevExpress's theme registry, which
            // CommonThemes.GetTheme queries.
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            // Key and palette class are paired by hand in each block. Pairing a constant with the
            // wrong palette class still compiles and maps that key to a different color.
            Palettes.Add(CommonVSLightBlue, palette);

            palette = new CommonVSLightRedPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightRed, palette);

            palette = new CommonVSLightGreenPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightGreen, palette);

            palette = new CommonVSLightPurplePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightPurple, palette);

            palette = new CommonVSLightOrangePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightOrange, palette);

            palette = new CommonVSLightBlue2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightBlue2, palette);

            palette = new CommonVSLightRed2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightRed2, palette);

            palette = new CommonVSLightGreen2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightGreen2, palette);

            palette = new CommonVSLightPurple2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightPurple2, palette);

            palette = new CommonVSLightOrange2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSLight));
            Palettes.Add(CommonVSLightOrange2, palette);

            // From here the base is CommonVSDark. A block copied between sections needs its
            // base-theme argument changed as well, or the palette is attached to the other base.
            palette = new CommonVSDarkBluePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkBlue, palette);

            palette = new CommonVSDarkRedPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkRed, palette);

            palette = new CommonVSDarkGreenPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkGreen, palette);

            palette = new CommonVSDarkPurplePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkPurple, palette);

            palette = new CommonVSDarkOrangePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkOrange, palette);

            palette = new CommonVSDarkBlue2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkBlue2, palette);

            palette = new CommonVSDarkRed2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkRed2, palette);

            palette = new CommonVSDarkGreen2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkGreen2, palette);

            palette = new CommonVSDarkPurple2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkPurple2, palette);

            palette = new CommonVSDarkOrange2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonVSDark));
            Palettes.Add(CommonVSDarkOrange2, palette);

            // Office Light section: fourteen blocks, all based on CommonOfficeLight.
            palette = new CommonOfficeLightBluePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightBlue, palette);

            palette = new CommonOfficeLightRedPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightRed, palette);

            palette = new CommonOfficeLightGreenPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightGreen, palette);

            palette = new CommonOfficeLightPurplePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightPurple, palette);

            palette = new CommonOfficeLightOrangePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightOrange, palette);

            palette = new CommonOfficeLightBlue2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightBlue2, palette);

            palette = new CommonOfficeLightBlue3Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightBlue3, palette);

            palette = new CommonOfficeLightRed2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightRed2, palette);

            palette = new CommonOfficeLightGreen2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightGreen2, palette);

            palette = new CommonOfficeLightGreen3Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightGreen3, palette);

            palette = new CommonOfficeLightPurple2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightPurple2, palette);

            palette = new CommonOfficeLightPurple3Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightPurple3, palette);

            palette = new CommonOfficeLightBrownPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightBrown, palette);

            palette = new CommonOfficeLightBrown2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeLight));
            Palettes.Add(CommonOfficeLightBrown2, palette);

            // Office Dark section: fourteen blocks, all based on CommonOfficeDark.
            palette = new CommonOfficeDarkBluePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkBlue, palette);

            palette = new CommonOfficeDarkRedPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkRed, palette);

            palette = new CommonOfficeDarkGreenPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkGreen, palette);

            palette = new CommonOfficeDarkGreen2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkGreen2, palette);

            palette = new CommonOfficeDarkPurplePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkPurple, palette);

            palette = new CommonOfficeDarkOrangePalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkOrange, palette);

            palette = new CommonOfficeDarkBrownPalette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkBrown, palette);

            palette = new CommonOfficeDarkBlue2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkBlue2, palette);

            palette = new CommonOfficeDarkRed2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkRed2, palette);

            palette = new CommonOfficeDarkGreen3Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkGreen3, palette);

            palette = new CommonOfficeDarkGreen4Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkGreen4, palette);

            palette = new CommonOfficeDarkPurple2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkPurple2, palette);

            palette = new CommonOfficeDarkOrange2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkOrange2, palette);

            // Last block; once it completes, Palettes holds 48 entries, one for each constant
            // declared above.
            palette = new CommonOfficeDarkBrown2Palette();
            Theme.RegisterTheme(Theme.CreateTheme(palette, CommonThemes.CommonOfficeDark));
            Palettes.Add(CommonOfficeDarkBrown2, palette);
        }
    }
}
