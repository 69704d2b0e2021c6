/*
 * Shows a UserControl in a plain DynaWindow and shares the control's DataContext with both the
 * window and its content host. GetContentControl gives access to that host.
 */
using ERP.Database;
using ERP.Domain;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for Child.xaml
    /// </summary>
    public partial class Child : DynaWindow
    {
        public Child(UserControl content) : base(null, false)
        {
            InitializeComponent();
            this.Snackbar = MainSnackbar;
            this.DataContext = content.DataContext;

            if (DataContext != null)
                if (DataContext is ViewModels.Base.BaseViewModel)
                {
                    ViewModels.Base.BaseViewModel baseViewModel = DataContext as ViewModels.Base.BaseViewModel;

                    // A view model that already has a Window keeps it, so this child is tied only
                    // to a view model that has no Window yet.
                    if (baseViewModel.Window == null)
                        baseViewModel.Window = this;
                }

            contentControl.Content = content;
            contentControl.DataContext = content.DataContext;
        }

        public ContentControl GetContentControl()
        {
            return contentControl;
        }
    }
}
