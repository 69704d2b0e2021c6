/*
 * Creates its own NotificationSendViewModel after the XAML loads, links it to the window, and
 * exposes MainSnackbar as Snackbar.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : DynaWindow
    {
        public NotificationWindow() : base(null, false)
        {
            InitializeComponent();

            Snackbar = MainSnackbar;

            this.DataContext = new NotificationSendViewModel();
            if (this.DataContext != null)
            {
                (this.DataContext as BaseViewModel).Window = this;
            }
        }
    }
}
