namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// An element drawn turned by a fixed angle in degrees.
	/// </summary>
	public interface IRotatable {
		double Rotation { get; set; }
	}
}
