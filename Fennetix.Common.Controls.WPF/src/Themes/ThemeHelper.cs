using System.Windows;
using System.Windows.Controls;

namespace Fennetix.Common.Controls.WPF.Themes {
	public static class ThemeHelper {
		/// <summary>
		/// An implicit style applies only to the exact type it targets, so windows and user
		/// controls, which are always subclasses, would never get theirs. This makes the
		/// application's implicit Window and UserControl styles the default style of every
		/// subclass. Call it once, after the application's resources are loaded.
		/// </summary>
		public static void OverrideDefaultStyles() {
			OverrideDefaultStyle(typeof(Window));
			OverrideDefaultStyle(typeof(UserControl));
		}

		private static void OverrideDefaultStyle(System.Type type) {
			var style = System.Windows.Application.Current?.TryFindResource(type) as Style;
			if (style != null) {
				FrameworkElement.StyleProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(style));
			}
		}
	}
}
