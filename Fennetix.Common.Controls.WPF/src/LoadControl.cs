/*
 * Busy indicator built around a 16 by 16 sync symbol. Setting IsRunning shows the control and
 * turns on the symbol's spin, and clearing it hides the control and turns the spin off. Speed
 * becomes seconds per turn through GetSpinDuration, and the result is pushed onto the symbol each
 * time the property changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Busy indicator: a turning sync symbol, shown only while IsRunning is set.
	/// </summary>
	public class LoadControl : ContentControl {
		private readonly SymbolIcon icon;

		public LoadControl() {
			// The symbol starts at the Normal speed to match the Speed default, because the change
			// callback does not run for a default value.
			this.icon = new SymbolIcon() {
				Symbol = Symbol.Sync,
				Width = 16,
				Height = 16,
				SpinDuration = GetSpinDuration(LoadControlSpeed.Normal)
			};
			this.Content = this.icon;
			// Starts hidden because IsRunning defaults to false, and its callback only fires on an
			// actual change.
			this.Visibility = Visibility.Hidden;
		}

		#region Dependency properties
		public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register("IsRunning", typeof(bool), typeof(LoadControl), new PropertyMetadata(false, new PropertyChangedCallback(OnIsRunningChanged)));

		public bool IsRunning {
			get { return Convert.ToBoolean(GetValue(IsRunningProperty)); }
			set { SetValue(IsRunningProperty, value); }
		}

		private static void OnIsRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			LoadControl ctl = (LoadControl)d;
			bool running = Convert.ToBoolean(e.NewValue);
			// Hidden rather than collapsed, so the space stays reserved and nothing around moves.
			ctl.Visibility = running ? Visibility.Visible : Visibility.Hidden;
			ctl.icon.Spin = running;
		}

		public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register("Speed", typeof(LoadControlSpeed), typeof(LoadControl), new PropertyMetadata(LoadControlSpeed.Normal, new PropertyChangedCallback(OnSpeedChanged)));

		public LoadControlSpeed Speed {
			get { return (LoadControlSpeed)GetValue(SpeedProperty); }
			set { SetValue(SpeedProperty, value); }
		}

		private static void OnSpeedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			LoadControl ctl = (LoadControl)d;
			ctl.icon.SpinDuration = GetSpinDuration((LoadControlSpeed)e.NewValue);
		}
		#endregion

		/// <summary>
		/// Seconds per turn.
		/// </summary>
		private static double GetSpinDuration(LoadControlSpeed speed) {
			// Any value other than Slow and Fast, Normal included, gives one second per turn; Slow
			// (2 s) turns four times slower than Fast (0.5 s).
			switch (speed) {
				case LoadControlSpeed.Slow:
					return 2;
				case LoadControlSpeed.Fast:
					return 0.5;
				default:
					return 1;
			}
		}
	}
}
