/*
 * Maps a name or a wrapping index to a fixed set of accent colours stored as "#AARRGGBB" strings.
 * The set is a static dictionary filled on first read of AccentColors, and both GetColor overloads
 * read it through that property. The index overload wraps the position onto a key and then looks
 * the colour up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Sales.Mobile
{
    public class ColorsUtil
    {
        public static string GetColor(int position, byte alpha = 255)
        {
            // Negative positions are rejected because the modulo below would otherwise give a
            // negative index.
            if (position < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(position), "No se permiten números negativos");
            }
            // Wraps the index onto the 20 entries, so position 23 becomes 3 and picks the fourth
            // key in enumeration order.
            position = position % AccentColors.Count;
            return GetColor(AccentColors.Keys.ElementAtOrDefault(position), 255);
        }

        public static string GetColor(string name, byte alpha = 255)
        {
            // An unknown name throws KeyNotFoundException from the dictionary indexer.
            return AccentColors[name];
        }

        static Dictionary<string, string> _ColoresAcento = new Dictionary<string, string>();
        public static Dictionary<string, string> AccentColors
        {
            get
            {
                // Fills the table only while it is empty, so every later read returns the same
                // populated instance.
                if (!_ColoresAcento.Any())
                {
                    _ColoresAcento.Add("Red", "#FFFF0000");
                    _ColoresAcento.Add("DodgerBlue", "#FF1E90FF");
                    _ColoresAcento.Add("LimeGreen", "#FF32CD32");
                    _ColoresAcento.Add("Brown", "#FFA52A2A");
                    _ColoresAcento.Add("Magenta", "#FFFF00FF");
                    _ColoresAcento.Add("Orange", "#FFFFA500");
                    _ColoresAcento.Add("Indigo", "#FF4B0082");
                    _ColoresAcento.Add("Pink", "#FFFFC0CB");
                    _ColoresAcento.Add("Olive", "#FF808000");
                    _ColoresAcento.Add("Gold", "#FFFFD700");
                    _ColoresAcento.Add("Violet", "#FFEE82EE");
                    _ColoresAcento.Add("Teal", "#FF008080");
                    _ColoresAcento.Add("Sienna", "#FFA0522D");
                    _ColoresAcento.Add("Crimson", "#FFDC143C");
                    _ColoresAcento.Add("Purple", "#FF800080");
                    _ColoresAcento.Add("Coral", "#FFFF7F50");
                    _ColoresAcento.Add("Turquoise", "#FF40E0D0");
                    _ColoresAcento.Add("YellowGreen", "#FF9ACD32");
                    _ColoresAcento.Add("DarkGoldenrod", "#FFB8860B");
                    _ColoresAcento.Add("DarkBlue", "#FF00008B");
                }
                return _ColoresAcento;
            }
        }
    }
}
