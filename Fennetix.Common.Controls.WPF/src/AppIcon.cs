namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// The application's icons; IconHelper.AppIconToIcon builds the element of each one.
	/// </summary>
	public enum AppIcon {
		Add,
		Remove,
		Delete,
		Clear,
		Edit,
		Accept,
		Cancel,
		Folder,
		Help,
		Repair,
		Settings,
		Save,
		Back,
		Forward,
		Previous,
		Next,
		Switch,
		Sort,
		Refresh,
		Update,
		Sync,
		Download,
		Recent,
		Important,
		BackSpace,
		Monitor,
		Search,
		Page,
		MonitorBlue,
		DocumentLines,
		DocumentLinesGreen,
		Configuration
	}
}
