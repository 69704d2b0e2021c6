/*
 * Login window: its view model gets a callback that clears the password box, and each password
 * change passes the box to the view model.
 */
using ERP.Core.ViewModels.Windows;
using ERP.Domain.Windows;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.Windows
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : BaseWindow
    {
        public LoginWindow()
        {
            // It is assigned before InitializeComponent, so the handler below already finds it.
            DataContext = new LoginWindowViewModel(
                new System.Action(() => PasswordBox.Clear()));
            InitializeComponent();
        }


        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((LoginWindowViewModel)DataContext).SetPassword((PasswordBox)sender);
            }
        }
    }
}
