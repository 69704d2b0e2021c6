/*
 * Shows the diagnostics menu and acts on the chosen entry. The constructor fills MenuItems with
 * three entries in a fixed order: documents log, database export, error log. SelectMenuItem
 * dispatches on the entry's Id and either navigates to another page or copies the local database
 * file to a folder the caller supplies. The caller also passes whether permission was granted;
 * without it, the copy is not attempted and a notice is shown instead.
 */
using Fennetix.Common.MVVM;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DiagnosticsViewModel : ViewModelBase<ApplicationPages>
    {
        #region Fields
        private ObservableCollection<DiagnosticsMenuItemViewModel> _MenuItems;
        #endregion
        #region Constructor
        public DiagnosticsViewModel()
        {
            CreateMainMenu();
        }
        #endregion
        #region Properties
        public ObservableCollection<DiagnosticsMenuItemViewModel> MenuItems
        {
            get
            {
                // Created on first read, so CreateMainMenu can add to it from the constructor
                // without a separate initialisation step.
                if (_MenuItems == null)
                    _MenuItems = new ObservableCollection<DiagnosticsMenuItemViewModel>();
                return _MenuItems;
            }
        }
        #endregion
        #region Métodos
        private void CreateMainMenu()
        {
            var _DocLog = new DiagnosticsMenuItemViewModel { Id = DiagnosticsMenuOptions.DocumentsLog, Titulo = "Log de documentos", Detalle2 = "Historial de los últimos documentos.", ImageCode = AppImages.History };
            var _DatabaseManagement = new DiagnosticsMenuItemViewModel { Id = DiagnosticsMenuOptions.DatabaseManagement, Titulo = "Exportar BD", Detalle2 = "Exporta la base de datos local a una ruta compartida", ImageCode = AppImages.Database };
            var _ErrLog = new DiagnosticsMenuItemViewModel { Id = DiagnosticsMenuOptions.ErrorLog, Titulo = "Error log", Detalle2 = "Log de errores no controlados.", ImageCode = AppImages.Lines };
            MenuItems.Add(_DocLog);
            MenuItems.Add(_DatabaseManagement);
            MenuItems.Add(_ErrLog);
        }

        /// <summary>
        /// destinationFolderPath and permission matter only for the export entry. With the empty
        /// default path, Path.Combine returns the bare file name, so the copy targets a relative
        /// path.
        /// </summary>
        public void SelectMenuItem(DiagnosticsMenuItemViewModel it , string destinationFolderPath = "", bool permission = false)
        {
            switch (it.Id)
            {
                case DiagnosticsMenuOptions.DocumentsLog:
                    Navigation.Navigate(ApplicationPages.DocumentsLog);
                    break;

                case DiagnosticsMenuOptions.DatabaseManagement:
                    if (!permission)
                    {
                        Messaging.ShowMsgBox("No se pudo exportar la base de datos, revise si la memoria externa del dispositivo está instalada", "Validación");
                    }
                    else
                    {
                        Messaging.ShowLoading("Exportando...");
                        // Source is the sales database the application opens.
                        var _fileSourceRoute = SalesApplication.Current.UOWGenerator.DefaultDBFullName;
                        var _fileName = "sales_copy.db";
                        var _fileDestinationRoute = Path.Combine(destinationFolderPath, _fileName);

                        try
                        {
                            // File.Copy without overwrite throws IOException when the target
                            // exists. An earlier copy is therefore deleted first, and each export
                            // replaces the previous one.
                            if (!File.Exists(_fileDestinationRoute))
                            {
                                File.Copy(_fileSourceRoute, _fileDestinationRoute);
                            }
                            else
                            {
                                File.Delete(_fileDestinationRoute);
                                File.Copy(_fileSourceRoute, _fileDestinationRoute);
                            }

                            Messaging.ShowMsgBox("Se exportó la BD correctamente en: \n\n " + _fileDestinationRoute, "Exportar BD");
                            // HideLoading runs on both the success path and the error path. On
                            // success, the message box is shown before the overlay is hidden.
                            Messaging.HideLoading();
                        }
                        catch (Exception exception)
                        {
                            // Any failure from the delete or the copy, such as a missing folder or
                            // denied access, ends here and its message is shown.
                            Messaging.ShowMsgBox(exception.Message, "Error al Exportar");
                            Messaging.HideLoading();
                        }
                    }
                    break;

                case DiagnosticsMenuOptions.ErrorLog:
                    // Goes to the DiagnosticsLog page, whose view model handles the same menu
                    // entries differently.
                    Navigation.Navigate(ApplicationPages.DiagnosticsLog);
                    break;

                default:
                    break;
            }
        }        
        #endregion
    }
}
