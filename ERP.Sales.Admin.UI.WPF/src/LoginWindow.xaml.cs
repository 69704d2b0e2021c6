/*
 * Login dialog that binds a view model supplied by the application. On load it validates the
 * licence serial and, when an update exists, shows the update link. On a successful login it
 * closes with a true dialog result. A messaging service built over the loader and message controls
 * is handed to the view model so it can report progress. Two links switch the flip control between
 * the login page and an options page.
 */
using Fennetix.Common.Controls.WPF;
using ERP;
using ERP.Sales.Admin.ViewModels;
using System;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        LoginViewModel VM;
        MessagingService messaging;

        public LoginWindow()
        {
            InitializeComponent();
            // The link stays hidden unless Window_Loaded finds an update for the validated serial.
            this.LnkActualizarVersion.Visibility = Visibility.Hidden;
            this.messaging = new MessagingService(loadControl, msgControl);
            this.VM = AppHelper.App.CreateLoginViewModel();
            this.VM.Messaging = this.messaging;
            // The running assembly's version is handed to the view model before the window is
            // bound to it.
            this.VM.VersionApp = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            this.DataContext = this.VM;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a serial licence the licence server confirms, the login closes unanswered,
            // which closes the program.
            var serial = await this.VM.ValidateSerial();
            if (serial == null)
            {
                this.Close();
                return;
            }

            // The update check uses the serial returned by the validation above.
            await this.VM.VerifyUpdateAvailable(serial);
            if (this.VM.UpdateAvailable)
                this.LnkActualizarVersion.Visibility = Visibility.Visible;
        }

        private void lnkOpciones_Click(object sender, RoutedEventArgs e)
        {
            flip.SelectedIndex = 1;            
        }

        private void lnkVolver_Click(object sender, RoutedEventArgs e)
        {
            flip.SelectedIndex = 0;
        }

        private async void btnLogin_Click(object sender,EventArgs e)
        {
            msgControl.Message = "Iniciando sesión...";
            loadControl.IsRunning = true;
            // Every attempt waits a fixed 1.5 seconds with the spinner running before the
            // credentials are read.
            await Task.Delay(1500);
            try
            {
                // The password is copied by hand because PasswordBox.Password is not a bindable
                // property; Save runs before the login is checked.
                this.VM.Password = TxtPassword.Password;
                this.VM.Save();

                // An invalid login returns early and the window stays open; the finally block
                // still resets the spinner and message.
                if (!this.VM.LoginValid())
                    return;
                await this.VM.Conectar();

                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                // A window shown with Show cannot take a DialogResult, so it is simply closed.
                try
                {
                    DialogResult = true;
                }
                catch (InvalidOperationException)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from Conectar, is shown in full and leaves the window
                // open for another try.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                // Runs on every path, the early return included.
                loadControl.IsRunning = false;
                msgControl.Message = "OK";
            }
        }

        private void PasswordBoxEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void PasswordBoxEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void PasswordBoxEdit_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private async void LnkActualizarVersion_Click(object sender, RoutedEventArgs e)
        {
            await this.VM.ActualizarAplicacionSquirrel();
        }
    }
}
