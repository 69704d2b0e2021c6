/*
 * Password field with a forward-arrow button to its right. A click on the button and Enter in the
 * box both go through OnButtonClick, so listeners get a single ButtonClick event either way.
 * Password reads and writes the inner box directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Password entry with a button beside it. The button, or Enter in the box, raises
	/// ButtonClick.
	/// </summary>
	public class PasswordBox2 : UserControl {
		private readonly PasswordBox box;
		private readonly Button btn;

		public PasswordBox2() {
			this.box = new PasswordBox() {
				VerticalContentAlignment = VerticalAlignment.Center
			};
			this.box.KeyDown += box_KeyDown;

			this.btn = new Button() {
				Content = new SymbolIcon() { Symbol = Symbol.Forward, Width = 16, Height = 16 },
				Padding = new Thickness(4, 0, 4, 0)
			};
			this.btn.Click += (s, e) => OnButtonClick();
			// The button must be docked right and added before the box, because LastChildFill
			// gives the remaining width to the last child, the box.
			DockPanel.SetDock(this.btn, Dock.Right);

			var panel = new DockPanel() { LastChildFill = true };
			panel.Children.Add(this.btn);
			panel.Children.Add(this.box);
			this.Content = panel;
		}

		public string Password {
			get { return this.box.Password; }
			set { this.box.Password = value; }
		}

		private void box_KeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Enter) {
				// Marked handled so Enter goes no further after raising the event.
				e.Handled = true;
				OnButtonClick();
			}
		}

		#region Events
		public event EventHandler ButtonClick;

		protected virtual void OnButtonClick() {
			ButtonClick?.Invoke(this, EventArgs.Empty);
		}
		#endregion
	}
}
