namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// An element that can be drawn mirrored.
	/// </summary>
	public interface IFlippable {
		FlipOrientation FlipOrientation { get; set; }
	}
}
