/*
 * Supplies a fixed, lazily built list of twenty named accent colors and turns an index or a color
 * name into a WPF Color. Index lookups wrap with modulo, so any non-negative number picks a color
 * by cycling through the list, and both index methods share the same list through AccentColors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Fennetix.Common.Controls.WPF {
	public class ColorsHelper {
		private static List<string> _AccentColors = new List<string>();

		/// <summary>
		/// Wraps the index over the list, so with twenty names i = 23 gives 23 % 20 = 3, which is
		/// "Brown".
		/// </summary>
		public static Color ObtenerColor(int i) {
			if (i < 0) {
				throw new ArgumentOutOfRangeException(
					nameof(i),
					"No se permiten números negativos");
			}

			i = i % AccentColors.Count();

			return (ColorPorNombre(AccentColors[i]));
		}

		/// <summary>
		/// Same wrap as ObtenerColor, but returns the name instead of the parsed color.
		/// </summary>
		public static string ObtenerNomColor(int i) {
			if (i < 0) {
				throw new ArgumentOutOfRangeException(
					nameof(i),
					"No se permiten números negativos");
			}

			i = i % AccentColors.Count();

			return (AccentColors[i]);
		}

		/// <summary>
		/// The name may be any string ColorConverter understands, such as a known color name or a
		/// hex form; the result is fully opaque unless the string says otherwise.
		/// </summary>
		public static Color ColorPorNombre(string nombre) {
			return ((Color)ColorConverter.ConvertFromString(nombre));
		}

		public static Color ColorPorNombreDesvanecido(string nombre) {
			Color color = ((Color)ColorConverter.ConvertFromString(nombre));
			// Alpha 105 out of 255 leaves the color at roughly 41% opacity, whatever alpha the
			// parsed name had.
			color.A = 105;
			return color;
		}

		/// <summary>
		/// Returns the shared list itself, not a copy, so items a caller adds or removes change
		/// which color each index maps to; the list is refilled only when it is found empty.
		/// </summary>
		public static List<string> AccentColors {
			get {
				if (!_AccentColors.Any()) {
					_AccentColors.Add("Red");
					_AccentColors.Add("DodgerBlue");
					_AccentColors.Add("LimeGreen");
					_AccentColors.Add("Brown");
					_AccentColors.Add("Magenta");
					_AccentColors.Add("Orange");
					_AccentColors.Add("Indigo");
					_AccentColors.Add("Pink");
					_AccentColors.Add("Olive");
					_AccentColors.Add("Gold");
					_AccentColors.Add("Violet");
					_AccentColors.Add("Teal");
					_AccentColors.Add("Sienna");
					_AccentColors.Add("Crimson");
					_AccentColors.Add("Purple");
					_AccentColors.Add("Coral");
					_AccentColors.Add("Turquoise");
					_AccentColors.Add("YellowGreen");
					_AccentColors.Add("DarkGoldenrod");
					_AccentColors.Add("DarkBlue");
				}
				return _AccentColors;
			}
		}
	}
}
