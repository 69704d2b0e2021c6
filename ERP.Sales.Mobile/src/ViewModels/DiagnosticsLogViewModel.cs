/*
 * Handles diagnostics menu choices by opening the documents log, or by showing a pending notice
 * for database management.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DiagnosticsLogViewModel : ViewModelBase<ApplicationPages>
    {
        public DiagnosticsLogViewModel()
        {
        }

        /// <summary>
        /// Only DocumentsLog and DatabaseManagement do anything; ErrorLog and any other Id return
        /// without effect.
        /// </summary>
        public void SelectMenuItem(DiagnosticsMenuItemViewModel it)
        {
            switch (it.Id)
            {
                case DiagnosticsMenuOptions.DocumentsLog:
                    Navigation.Navigate(ApplicationPages.DocumentsLog);
                    break;
                case DiagnosticsMenuOptions.DatabaseManagement:
                    Messaging.ShowMsg("Pendiente...");
                    break;
                case DiagnosticsMenuOptions.ErrorLog:
                    break;

                default:
                    break;
            }
        }
    }
}
