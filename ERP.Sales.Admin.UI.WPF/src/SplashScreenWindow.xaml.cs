/*
 * Splash window that can be dragged with the left mouse button. On load it starts the
 * application's CreateOCFake work and, on the UI thread, a timed sequence that steps a percentage
 * text. The window closes only after both the sequence and that work have finished. App shows it
 * with ShowDialog, so startup continues once it closes.
 */
using Fennetix.Common.Controls.WPF;
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for SplashScreenWindow.xaml
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        Task tLoadComponents;

        public SplashScreenWindow()
        {
            InitializeComponent();
            msgControl.Message = null;
            msgControlP.Message = null;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The load task starts before the sequence so it runs during the timed messages.
            tLoadComponents = LoadElements();
            LoadingSequence();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }


        #region Métodos privados
        public async Task LoadElements()
        {
            try
            {
                var app = SalesAdminApplication.Current;

                // Exceptions from this call are caught and dropped, so awaiting tLoadComponents
                // never throws.
                await app.CreateOCFake();
            }
            catch (Exception)
            {
            }
        }

        public async void LoadingSequence()
        {
            loadControl.IsRunning = true;
            msgControl.Message = "Cargando contexto...";
            // The fixed delays add up to 5 + 2 + 10 × 1 + 2 = 19 seconds before the window closes,
            // plus any further time the load task needs.
            await Task.Delay(5000);
            loadControl.Speed = LoadControlSpeed.Fast;
            msgControl.Message = "Cargando componentes... ";
            msgControlP.Message = "0%";
            await Task.Delay(2000);
            for (int i = 1; i <= 10; i++)
            {
                // i from 1 to 10 gives 10%, 20%, and so on up to 100%, one step per second.
                msgControlP.Message = ($"{( i * 10)}%");
                await Task.Delay(1000);
            }
            msgControlP.Message = null;
            msgControl.Message = "Terminando...";
            loadControl.Speed = LoadControlSpeed.Slow;
            // Waits here only if the load task is still running after the timed steps.
            await tLoadComponents;
            loadControl.IsRunning = false;
            loadControl.Speed = LoadControlSpeed.Slow;
            msgControl.Message = null;
            await Task.Delay(2000);

            this.Close();
        }
        #endregion
    }
}
