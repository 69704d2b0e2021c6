/*
 * Navigation service for the sales admin view models, bound at construction to an optional hosting
 * user control and an optional window. GoBack closes the control's tab in MainWindow.Current, if
 * it has one, and then the window, if one was given. Navigate opens a login window or adds the
 * routes tab, and throws for the main page and for any page it does not map.
 */
using Fennetix.Common.Desktop.Navigation;
using ERP.Sales.Admin.ViewModels;
using System;
using System.Windows.Controls;
using System.Windows;

namespace ERP.Sales.Admin.UI.WPF
{
    public class SalesAdminNavigationService : IDesktopNavigationService<SalesAdminApplicationPages>
    {
        private Window currentWindow;
        private UserControl currentUserControl;


        public SalesAdminNavigationService(UserControl currentUserControl = null, System.Windows.Window currentWindow = null)
        {
            this.currentUserControl = currentUserControl;
            this.currentWindow = currentWindow;
        }


        public void GoBack()
        {
            // MainWindow.Current is read only when a control was given, and it throws if no main
            // window exists yet.
            if (currentUserControl != null && MainWindow.Current.GetDocumentPanel(currentUserControl) != null)
            {
                MainWindow.Current.CloseTab(currentUserControl);
            }

            if (currentWindow != null)
            {
                currentWindow.Close();
            }
        }

        public bool Navigate(SalesAdminApplicationPages pageIndex, params string[] data)
        {
            switch (pageIndex)
            {
                case SalesAdminApplicationPages.Login:
                    var w = new LoginWindow();

                    // Shown without ShowDialog, so LoginWindow's login handler cannot set
                    // DialogResult and falls back to Close.
                    w.Show();


                    break;

                case SalesAdminApplicationPages.Main:
                    throw new NotSupportedException("No se puede lanzar el formulario contenedor principal. Ya existe en el contexto");

                case SalesAdminApplicationPages.SalesRoute:
                    MainWindow.Current.AddNewTab("uscRoutesManagement.xaml");

                    break;

                default:
                    throw new NotImplementedException("No se ha configurado la navegación para la página indicada");
            }

            // True for every page that does not throw.
            return true;
        }

    }
}
