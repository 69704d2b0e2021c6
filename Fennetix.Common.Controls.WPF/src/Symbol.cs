namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Glyphs of the Segoe MDL2 Assets font; each value is the glyph's code point.
	/// None draws no glyph.
	/// </summary>
	public enum Symbol {
		None = 0,
		Previous = 0xE100,
		Next = 0xE101,
		Edit = 0xE104,
		Save = 0xE105,
		Clear = 0xE106,
		Delete = 0xE107,
		Remove = 0xE108,
		Add = 0xE109,
		Cancel = 0xE10A,
		Accept = 0xE10B,
		Forward = 0xE111,
		Back = 0xE112,
		Sync = 0xE117,
		Download = 0xE118,
		Help = 0xE11B,
		Switch = 0xE13C,
		Refresh = 0xE149,
		Repair = 0xE15E,
		Page = 0xE160,
		Important = 0xE171,
		Sort = 0xE174,
		Settings = 0xE713,
		Search = 0xE721,
		BackSpace = 0xE750,
		Update = 0xE777,
		Monitor = 0xE7F4,
		Recent = 0xE823,
		Folder = 0xE8B7
	}
}
