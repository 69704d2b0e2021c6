using System;

namespace Fennetix.Common.Controls.WPF.Themes {
	/// <summary>
	/// The colour schemes the application shows. Changing either one raises ThemeSchemeChanged,
	/// so theme libraries can apply the new pair.
	/// </summary>
	public static class ThemeScheme {
		private static AccentColorScheme _CurrentAccentColorScheme = new AccentColorScheme("CommonVSLightBlue");
		private static BaseColorScheme _CurrentBaseColorScheme = new BaseColorScheme("CommonVSLight");

		public static event EventHandler ThemeSchemeChanged;

		public static AccentColorScheme CurrentAccentColorScheme {
			get { return _CurrentAccentColorScheme; }
			set {
				_CurrentAccentColorScheme = value ?? throw new ArgumentNullException(nameof(value));
				ThemeSchemeChanged?.Invoke(null, EventArgs.Empty);
			}
		}

		public static BaseColorScheme CurrentBaseColorScheme {
			get { return _CurrentBaseColorScheme; }
			set {
				_CurrentBaseColorScheme = value ?? throw new ArgumentNullException(nameof(value));
				ThemeSchemeChanged?.Invoke(null, EventArgs.Empty);
			}
		}
	}
}
