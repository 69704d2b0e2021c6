namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Glyphs of the FontAwesome font by code point; None draws no glyph.
	/// </summary>
	public enum FontAwesomeSymbol {
		None = 0
	}
}
