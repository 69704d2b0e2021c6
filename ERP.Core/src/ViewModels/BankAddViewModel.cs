/*
 * Adds a new bank from an add window and tells the user how the save went. SaveAsync asks the
 * model to persist itself through the shared DbContext. On success it calls Filter on the list
 * that opened the window and queues a saved message. Otherwise it queues an error message.
 * CancelAsync only closes the dialog on the application's UI thread and writes nothing.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BankAddViewModel :
        BaseAddViewModel<BankModel, Bank>
    {
        public BankAddViewModel(IEditableListViewModel<BankModel, Bank> editableListViewModel, BankModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Este método sobrecarga al genérico con el fin de atender esta llamada de forma procedimental.
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            Bank savedEntity;

            // A null result from Model.Save is the only failure signal checked. On that path the
            // source list is not re-filtered and false is returned.
            savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();

                // Enqueue is marshalled through the window's Dispatcher, so the message is posted
                // on the window's own thread whichever thread the save continued on.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(message: App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(message: App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
    }
}
