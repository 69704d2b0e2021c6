/*
 * Hosts a user control in a window. It adopts the control's data context, links that view model to
 * the window, places the control into contentControl, and passes shouldCenter to the base window.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for ViewWindow.xaml
    /// </summary>
    public partial class ViewWindow : DynaWindow
    {
        public ViewWindow() : base(null, false)
        {
            InitializeComponent();
        }

        public ViewWindow(System.Windows.Controls.UserControl content, bool shouldCenter = false) : base(null, shouldCenter)
        {
            InitializeComponent();

            Snackbar = MainSnackbar;

            // The control's DataContext must be a BaseViewModel; otherwise the cast yields null
            // and setting Window throws.
            this.DataContext = content.DataContext;

            (this.DataContext as BaseViewModel).Window = this;

            contentControl.Content = content;
        }

        /// <summary>
        /// Lets callers reach the host area to read or swap the shown control.
        /// </summary>
        public ContentControl GetContentControl()
        {
            return contentControl;
        }
    }
}
