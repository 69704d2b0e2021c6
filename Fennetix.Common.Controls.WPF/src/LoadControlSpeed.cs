namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// How fast a LoadControl turns.
	/// </summary>
	public enum LoadControlSpeed {
		Slow,
		Normal,
		Fast
	}
}
