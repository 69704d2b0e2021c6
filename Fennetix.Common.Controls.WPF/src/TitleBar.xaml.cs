/*
 * Provides a title bar control whose visible parts (msgControl and loadCtl) are declared in its
 * XAML. Its dependency properties hold state that bindings can drive, while the methods pass
 * message and loading requests to the inner controls. ShowLoading and HideLoading drive the inner
 * loading control directly, while the IsRunning property is the TitleBar's own value that
 * MessagingService toggles.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Interaction logic for TitleBar.xaml
	/// </summary>
	public partial class TitleBar : UserControl {
		public TitleBar () {
			InitializeComponent();
		}


		#region Dependency properties
		public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register("IsRunning", typeof(bool), typeof(TitleBar), new PropertyMetadata(false));

		public bool IsRunning {
			get { return Convert.ToBoolean(GetValue(IsRunningProperty)); }
			set { SetValue(IsRunningProperty, value); }
		}

		public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register("Speed", typeof(LoadControlSpeed), typeof(TitleBar), new PropertyMetadata(LoadControlSpeed.Normal));

		public LoadControlSpeed Speed {
			get { return (LoadControlSpeed)GetValue(SpeedProperty); }
			set { SetValue(SpeedProperty, value); }
		}

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(TitleBar), new PropertyMetadata(string.Empty));

		public string Title {
			// Returns null when the stored value is null, unlike Message, whose Convert.ToString
			// getter turns null into an empty string.
			get { return GetValue(TitleProperty) == null ? (string)null : Convert.ToString(GetValue(TitleProperty)); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Default message area width is 160 device-independent units.
		/// </summary>
		public static readonly DependencyProperty MessageWidthProperty = DependencyProperty.Register("MessageWidth", typeof(double), typeof(TitleBar), new PropertyMetadata(160.0));

		public double MessageWidth {
			get { return Convert.ToDouble(GetValue(MessageWidthProperty)); }
			set { SetValue(MessageWidthProperty, value); }
		}

		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(TitleBar), new PropertyMetadata(string.Empty));

		public string Message {
			get { return Convert.ToString(GetValue(MessageProperty)); }
			set { SetValue(MessageProperty, value); }
		}
		#endregion

		public void ShowMsg(string msg, MessageDuration duration = MessageDuration.ThreeSecs) {
			this.msgControl.ShowMsg(msg, duration);
		}

		/// <summary>
		/// Uses a duration in milliseconds instead of a preset MessageDuration;
		/// MessagingService.ShowMsg calls this overload.
		/// </summary>
		public void ShowMsg (string msg, int customDuration) {
			this.msgControl.ShowMsg(msg, customDuration);
		}

		/// <summary>
		/// Sets the message text directly rather than through ShowMsg, so no duration is applied to
		/// it; HideLoading clears it again.
		/// </summary>
		public void ShowLoading(string msg, LoadControlSpeed speed = LoadControlSpeed.Normal) {
			this.msgControl.Message = msg;
			this.loadCtl.Speed = speed;
			this.loadCtl.IsRunning = true;
		}

		public void HideLoading () {
			this.msgControl.ClearMessage();
			this.loadCtl.IsRunning = false;
		}
	}
}
