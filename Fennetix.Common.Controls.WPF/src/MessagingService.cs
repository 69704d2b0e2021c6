/*
 * Routes loading and message calls to one of two UI setups chosen at construction: either a
 * TitleBar or a separate LoadControl with a MessageControl. Each method checks whether the
 * TitleBar field is set to pick the target, so exactly one setup is active for the life of the
 * instance. A flag records whether the message on screen came from ShowLoading, which lets
 * HideLoading clear only that message. Message boxes and exception reports use the standard WPF
 * MessageBox in either setup.
 */
using Fennetix.Common.MVVM.Messaging;
using System;
using System.Windows;

namespace Fennetix.Common.Controls.WPF {
	/// <summary>
	/// Allows views to use services to show messages and loadings.
	/// </summary>
	public class MessagingService : IMessagingService {
		private TitleBar TitBar;
		private MessageControl MsgCtrl;
		private LoadControl LoadCtrl;

		/// <summary>
		/// True only while the visible message was put there by ShowLoading; ShowMsg and
		/// HideLoading reset it, so hiding a load never erases an unrelated message shown
		/// afterwards.
		/// </summary>
		private bool lastMsgIsByLoaging;

		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="progIndicator">An instance to control.</param>
		public MessagingService(TitleBar progIndicator) {
			if (progIndicator == null) {
				throw new ArgumentNullException(nameof(progIndicator));
			}

			this.TitBar = progIndicator;
		}

		/// <summary>
		/// In this mode the TitleBar field stays null, and every method falls through to these two
		/// controls.
		/// </summary>
		public MessagingService(LoadControl loadControl, MessageControl msgControl) {
			if (loadControl == null) {
				throw new ArgumentNullException(nameof(loadControl));
			}
			if (msgControl == null) {
				throw new ArgumentNullException(nameof(msgControl));
			}

			this.LoadCtrl = loadControl;
			this.MsgCtrl = msgControl;
		}

		#region PUBLIC PROPERTIES
		public bool IsLoadingVisible {
			get {
				if (TitBar != null) {
					return TitBar.IsRunning;
				}
				return LoadCtrl.IsRunning;
			}
		}
		#endregion

		public void ShowLoading(string msg = null) {
			if (TitBar != null) {
				TitBar.IsRunning = true;
				TitBar.ShowMsg(msg, MessageDuration.ThreeSecs);
			}
			else {
				LoadCtrl.IsRunning = true;
				MsgCtrl.ShowMsg(msg, MessageDuration.ThreeSecs);
			}
			
			lastMsgIsByLoaging = true;
		}

		public void HideLoading() {
			if (TitBar != null) {
				TitBar.IsRunning = false;
				if (lastMsgIsByLoaging) {
					// A null message clears the text that ShowLoading placed, using the same
					// three-second duration.
					TitBar.ShowMsg(null, MessageDuration.ThreeSecs);
				}
			}
			else {
				LoadCtrl.IsRunning = false;
				if (lastMsgIsByLoaging) {
					MsgCtrl.ShowMsg(null, MessageDuration.ThreeSecs);
				}
			}
			
			lastMsgIsByLoaging = false;			
		}

		public void ShowMsg(string msg, int miliseconds = 0) {
			if (TitBar != null) {
				TitBar.ShowMsg(msg, miliseconds);
			}
			else {
				MsgCtrl.ShowMsg(msg, miliseconds);
			}
			lastMsgIsByLoaging = false;
		}

		public void ShowMsgBox(string msg, string title = null, MsgBoxMode style = MsgBoxMode.Ok, Action positiveAction = null, Action negativeAction = null) {
			MessageBoxButton buttons = MessageBoxButton.OK;
			switch (style) {
				case MsgBoxMode.Ok:
					buttons = MessageBoxButton.OK;
					break;
				case MsgBoxMode.OkCancel:
					buttons = MessageBoxButton.OKCancel;
					break;
				case MsgBoxMode.YesNo:
					buttons = MessageBoxButton.YesNo;
					break;
			}

			// Only OK or Yes runs the positive action and only Cancel or No runs the negative one;
			// any other result runs neither.
			MessageBoxResult response = MessageBox.Show(msg, title, buttons);

			//Definimos las acciones de salida 
			if (response == MessageBoxResult.OK || response == MessageBoxResult.Yes) {
				if (positiveAction != null) {
					positiveAction();
				}
			}
			if (response == MessageBoxResult.Cancel || response == MessageBoxResult.No) {
				if (negativeAction != null) {
					negativeAction();
				}
			}
		}

		/// <summary>
		/// Joins the messages of the whole inner-exception chain with spaces, so an outer "A" with
		/// inner "B" gives "A B"; with msg "Error" the box shows "Error. A B".
		/// </summary>
		public void ShowMsgException(Exception ex, string msg = null, string title = null) {
			string exMessage = ex.Message;

			while (ex.InnerException != null) {
				exMessage = exMessage + " " + ex.InnerException.Message;
				ex = ex.InnerException;
			}
			if (!string.IsNullOrEmpty(msg)) {
				msg += ". ";
			}
		    MessageBox.Show(msg + exMessage, title);
		}
    }
}
