namespace Fennetix.Common.Controls.WPF.Themes {
	/// <summary>
	/// An accent colour set, known by the name of the palette that gives it.
	/// </summary>
	public class AccentColorScheme {
		public AccentColorScheme(string name) {
			this.Name = name;
		}

		public string Name { get; }
	}

	/// <summary>
	/// A base (light or dark) colour set, known by the name of the theme that gives it.
	/// </summary>
	public class BaseColorScheme {
		public BaseColorScheme(string name) {
			this.Name = name;
		}

		public string Name { get; }
	}
}
