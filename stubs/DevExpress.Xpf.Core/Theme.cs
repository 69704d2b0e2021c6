// Stand-in for DevExpress.Xpf.Core.Theme, which NuGet does not serve here: a registry of named themes, each a base theme recoloured by an optional palette.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        private static readonly List<Theme> _themes = new List<Theme>();

        public Theme(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }

        /// <summary>Name of the assembly that holds the theme's resources.</summary>
        public string AssemblyName { get; set; }

        /// <summary>The theme this one recolours, or null for a base theme.</summary>
        public Theme BaseTheme { get; private set; }

        /// <summary>The palette laid over <see cref="BaseTheme"/>, or null.</summary>
        public ThemePaletteBase Palette { get; private set; }

        /// <summary>Every registered theme, in the order of registration.</summary>
        public static IEnumerable<Theme> Themes => _themes.AsReadOnly();

        /// <summary>Adds a theme to the registry; a second theme of the same name is refused.</summary>
        public static void RegisterTheme(Theme theme)
        {
            if (theme == null)
                throw new ArgumentNullException(nameof(theme));
            if (FindTheme(theme.Name) != null)
                throw new ArgumentException($"A theme named '{theme.Name}' is already registered.", nameof(theme));
            _themes.Add(theme);
        }

        /// <summary>The registered theme of that name, or null.</summary>
        public static Theme FindTheme(string name)
        {
            return _themes.FirstOrDefault(t => t.Name == name);
        }

        /// <summary>
        /// A new, unregistered theme: <paramref name="baseTheme"/> recoloured by <paramref name="palette"/>.
        /// Without a name it is called the palette's name followed by the base theme's name.
        /// </summary>
        public static Theme CreateTheme(ThemePaletteBase palette, Theme baseTheme, string themeName = null, string fullThemeName = null,
            string category = null, Uri smallGlyph = null, Uri largeGlyph = null, Uri svgGlyph = null)
        {
            if (palette == null)
                throw new ArgumentNullException(nameof(palette));
            if (baseTheme == null)
                throw new ArgumentNullException(nameof(baseTheme));

            return new Theme(themeName ?? palette.Name + baseTheme.Name)
            {
                AssemblyName = baseTheme.AssemblyName,
                BaseTheme = baseTheme,
                Palette = palette,
            };
        }
    }
}
