/*
 * Main shell window. It registers the Squirrel install, uninstall and run hooks, and after loading
 * it shows the login dialog modally, closing itself if the login is refused. Menu buttons open
 * XAML user controls as DevExpress document panels in docGroup. The tabs dictionary maps each
 * control to its panel so that CloseTab and GetDocumentPanel can find it later. The static Current
 * property exposes the last constructed instance to other classes, such as the navigation service.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using ERP;
using ERP.Sales.Admin.ViewModels;
using Squirrel;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set after login from the licence ID; while true, btn2 opens no map tab.
        /// </summary>
        bool IsEmpacadora_XXXTEMP = false;
        /// <summary>
        /// Keyed by the control instance loaded into each panel; entries are removed only through
        /// CloseTab.
        /// </summary>
        Dictionary<UserControl, DocumentPanel> tabs = new Dictionary<UserControl, DocumentPanel>();
        private static MainWindow _Current;

        bool EventsSubscribed = false;


        public MainWindow()
        {
            // Squirrel calls the matching hook when the exe runs for install, uninstall or a
            // normal run; the two null arguments register no hook for those events.
            SquirrelAwareApp.HandleEvents(OnAppInstall,
                                          null,
                                          null,
                                          OnAppUninstall,
                                          OnAppRun);

            InitializeComponent();


            // Each constructed instance replaces the static reference.
            _Current = this;

            SubscribeToEvents();
        }


        public static MainWindow Current
        {
            get
            {
                if (_Current == null)
                {
                    // Thrown when Current is read before any MainWindow has been constructed.
                    throw new NullReferenceException("No se ha creado una instancia de MainWindow");
                }

                return _Current;
            }
        }

        #region Eventos formulario

        private void EjemTabbed_Loaded(object sender, RoutedEventArgs e)
        {
            ShowLogin();
        }

        private void btnSistema_Click(object sender, RoutedEventArgs e)
        {
            // Each click opens two new panels, and AddNewTab does not look for an existing one, so
            // repeated clicks add more copies.
            AddNewTab("uscSynchronizationMobileSales.xaml");
            AddNewTab("uscSynchronizationAX.xaml");
        }

        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            AddNewTab("uscRoutesManagement.xaml");
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            if(!IsEmpacadora_XXXTEMP) 
                AddNewTab("uscThirdPartyMap.xaml");
        }

        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            AddNewTab("uscColors.xaml");
        }

        private void btn4_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        private void ShowLogin()
        {
            var w = new LoginWindow();
            w.Owner = this;
            w.ShowInTaskbar = false;
            
            var res = w.ShowDialog();

            // A null result counts as accepted; only an explicit false closes the main window. For
            // example, LoginWindow closing itself after a failed serial check leaves DialogResult
            // unset, so ShowDialog returns false and the application closes.
            if (!(res ?? true))
            {
                this.Close();
                return;
            }

            // Compares the current temporary licence ID with a fixed value to set the restricted
            // mode used by btn2_Click.
            this.IsEmpacadora_XXXTEMP = AppHelper.App.Settings.CurrentTempLicenceID == 4288;
            if (IsEmpacadora_XXXTEMP)
            {
                // The button stays on screen but with no content.
                btn2.Content = null;
            }
        }

        public DocumentPanel AddNewTab(string uri)
        {
            // The relative URI names a XAML user control that the dock controller loads into a new
            // panel in docGroup.
            var tab = dockManager.DockController.AddDocumentPanel(docGroup, new Uri(uri, UriKind.Relative));
            // The cast throws if the loaded root element is not a UserControl.
            var usc = (UserControl)tab.Control;
            // Falls back to "Ventana" when the control has no Name.
            tab.Caption = String.IsNullOrEmpty(usc.Name) ? "Ventana" : usc.Name; 
            // Registers the control so that CloseTab and GetDocumentPanel can find its panel.
            tabs.Add(usc, tab);
            dockManager.Activate(tab);
            return tab;
        }

        public void CloseTab(UserControl usc)
        {
            if (tabs.ContainsKey(usc))
            {
                // Closing the panel and removing the entry keep the dictionary in step with the
                // open panels; an unknown control is ignored.
                dockManager.DockController.Close(tabs[usc]);
                tabs.Remove(usc);
            }
        }

        public DocumentPanel GetDocumentPanel(UserControl usc)
        {
            if (tabs.ContainsKey(usc))
            {
                return tabs[usc];
            }

            // Null means the control is not hosted in a tab of this window.
            return null;
        }
  
        private void SubscribeToEvents()
        {
            if (EventsSubscribed) return;

            EventsSubscribed = true;

            Loaded += EjemTabbed_Loaded;
        }

        private static void OnAppInstall(SemanticVersion version, IAppTools tools)
        {
            // The same two locations are cleared again in OnAppUninstall.
            tools.CreateShortcutForThisExe(ShortcutLocation.StartMenu | ShortcutLocation.Desktop);
        }

        private static void OnAppUninstall(SemanticVersion version, IAppTools tools)
        {
            tools.RemoveShortcutForThisExe(ShortcutLocation.StartMenu | ShortcutLocation.Desktop);
        }

        private static void OnAppRun(SemanticVersion version, IAppTools tools, bool firstRun)
        {
            tools.SetProcessAppUserModelId();
        }
    }
}
