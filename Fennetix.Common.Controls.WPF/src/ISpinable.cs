namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// An element that can turn round continuously; SpinDuration is the seconds of one turn.
	/// </summary>
	public interface ISpinable {
		bool Spin { get; set; }

		double SpinDuration { get; set; }
	}
}
