namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// How an icon is mirrored: not at all, left to right, or top to bottom.
	/// </summary>
	public enum FlipOrientation {
		Normal,
		Horizontal,
		Vertical
	}
}
