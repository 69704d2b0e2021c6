/*
 * Base for the application's Metro windows: each new instance makes itself the application's main
 * window, so CurrentWindow returns the most recently built BaseWindow, or null when the main
 * window is of another type. It carries a CloseOnClickAway flag with change notification, plus a
 * way to defer that flag until the next mouse release. It also offers window switching and a plain
 * error box.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ERP.Domain.Interfaces;
using MahApps.Metro.Controls;

namespace ERP.Domain.Windows {
    public class BaseWindow : MetroWindow, INotifyPropertyChangedExtension {
        private bool _closeOnClickAway;

        public bool CloseOnClickAway {
            get { return _closeOnClickAway; }
            set {
                _closeOnClickAway = value;
                NotifyPropertyChanged(nameof(CloseOnClickAway));
            }
        }
        public bool CloseOnClickAwayWaitForClick { get; set; }

        public BaseWindow() {
            CloseOnClickAway = true;
            Application.Current.MainWindow = this;
            // Acts once: the first mouse release after CloseOnClickAwayWaitForClick is set clears
            // that flag and turns CloseOnClickAway back on, raising PropertyChanged.
            MouseUp += (s, e) => {
                if (CloseOnClickAwayWaitForClick) {
                    CloseOnClickAwayWaitForClick = false;
                    CloseOnClickAway = true;
                }
            };
        }

        public static BaseWindow CurrentWindow { get => Application.Current.MainWindow as BaseWindow; }

        public void SwitchToWindow(Window window, int delay = 0) {
            // The main window is reassigned before Close, so CurrentWindow points at the new
            // window rather than the closed one.
            Application.Current.MainWindow = window;
            window.Show();
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void DisplayError(Exception ex) {
            // Shows the inner exception's message when there is one, otherwise the exception's
            // own, then the outer HelpLink.
            System.Windows.Forms.MessageBox.Show(string.Format("{0}\n\n{1}", (ex.InnerException ?? ex).Message, ex.HelpLink));
        }

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
