using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// One line of status text. ShowMsg shows a message for a time and then clears it; setting
	/// Message shows it until it is replaced.
	/// </summary>
	public class MessageControl : ContentControl {
		private readonly TextBlock text;
		private readonly DispatcherTimer timer;

		public MessageControl() {
			this.text = new TextBlock() {
				TextTrimming = TextTrimming.CharacterEllipsis,
				VerticalAlignment = VerticalAlignment.Center
			};
			this.Content = this.text;
			this.timer = new DispatcherTimer();
			this.timer.Tick += (s, e) => ClearMessage();
		}

		#region Dependency properties
		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(MessageControl), new PropertyMetadata(null, new PropertyChangedCallback(OnMessageChanged)));

		public string Message {
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}

		private static void OnMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((MessageControl)d).text.Text = (string)e.NewValue;
		}
		#endregion

		public void ShowMsg(string msg, MessageDuration duration = MessageDuration.ThreeSecs) {
			ShowMsg(msg, (int)duration);
		}

		/// <summary>
		/// Shows the message for the given milliseconds; 0 or less keeps it until it is replaced.
		/// A new message restarts the count.
		/// </summary>
		public void ShowMsg(string msg, int miliseconds) {
			this.timer.Stop();
			this.Message = msg;
			if (!string.IsNullOrEmpty(msg) && miliseconds > 0) {
				this.timer.Interval = TimeSpan.FromMilliseconds(miliseconds);
				this.timer.Start();
			}
		}

		public void ClearMessage() {
			this.timer.Stop();
			this.Message = null;
		}
	}
}
