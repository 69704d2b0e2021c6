namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// How long a MessageControl shows a message; each value is in milliseconds.
	/// </summary>
	public enum MessageDuration {
		ThreeSecs = 3000
	}
}
