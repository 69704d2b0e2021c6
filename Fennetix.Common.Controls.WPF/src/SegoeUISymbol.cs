namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Glyphs of the Segoe UI Symbol font by code point; None draws no glyph.
	/// </summary>
	public enum SegoeUISymbol {
		None = 0
	}
}
