/*
 * Sets up the desktop process before any window opens. The static constructor runs the theme
 * helper once per process. Each App instance then loads its XAML, overrides the default styles,
 * registers the application services through AppHelper and attaches its exception handler. At
 * startup a splash window is shown modally, and any exception that reaches the dispatcher is shown
 * in a message box.
 */
using Fennetix.Common.Controls.WPF;
using Fennetix.Common.Controls.WPF.DevExpress.Themes;
using Fennetix.Common.Controls.WPF.Themes;
using Fennetix.Common.Desktop;
using Fennetix.Common.Storage;
using Squirrel;
using System;
using System.Windows;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            DXThemeHelper.Init();
        }

        /// <summary>
        /// Guards SubscribeToEvents so the handler is attached at most once.
        /// </summary>
        bool EventsSubscribed = false;


        public App()
        {
            InitializeComponent();
            ThemeHelper.OverrideDefaultStyles();
            AppHelper.SetInjections();

            SubscribeToEvents();
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Handled stays false, so after the box is closed WPF goes on with its default
            // handling, which ends the application.
            MessageBox.Show(e.Exception.ToString());
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var sm_bk = this.ShutdownMode;
            // With the default OnLastWindowClose mode, closing the splash, the only window, would
            // shut the application down; the earlier mode is restored once ShowDialog returns.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            var splash = new SplashScreenWindow();
            splash.ShowDialog();
            this.ShutdownMode = sm_bk;
        }

        private void SubscribeToEvents()
        {
            if (EventsSubscribed) return;

            EventsSubscribed = true;

            DispatcherUnhandledException += Application_DispatcherUnhandledException;
        }
    }

    public class AppHelper
    {
        public static void SetInjections()
        {
            // Services are registered in the locator first and the application is initialized
            // after; AppHelper.App then returns the current instance.
            SalesAdminApplication.InitLocator(new AppSettingsService(), new DeviceInfoService(), null);
            SalesAdminApplication.InitApp();
        }


        public static SalesAdminApplication App => SalesAdminApplication.Current;

    }


    public class MenuHelper
    {
        public void MenuGenerator()
        {

        }
    }

}
