// Stand-in for DevExpress.Xpf.Core.ThemePalette, which NuGet does not serve here: a named set of colours keyed by the theme's colour names.
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public abstract class ThemePaletteBase
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        protected ThemePaletteBase(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }

        /// <summary>The colours set so far, by colour name.</summary>
        public IReadOnlyDictionary<string, Color> Colors => _colors;

        /// <summary>Sets (or replaces) the colour of one colour name.</summary>
        public void SetColor(string name, Color color)
        {
            _colors[name] = color;
        }
    }

    public class ThemePalette : ThemePaletteBase
    {
        public ThemePalette(string name) : base(name)
        {
        }
    }
}
