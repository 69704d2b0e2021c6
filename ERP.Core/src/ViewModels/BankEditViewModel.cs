/*
 * Edits an existing bank identified by its id. The constructor loads the model from DbContext
 * before InitializeViewModel runs, so initialization already sees the stored entity. SaveAsync
 * persists through the model, then either re-filters the source list and queues a saved message or
 * queues an error message. CancelAsync discards unsaved edits by reloading the entity.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BankEditViewModel :
        BaseEditViewModel<BankModel, Bank>
    {
        public BankEditViewModel(IEditableListViewModel<BankModel, Bank> editableListViewModel, int bankId) : base(editableListViewModel, bankId)
        {
            Model = new BankModel(bankId, DbContext);

            InitializeViewModel();
        }

        /// <summary>
        /// Este método sobrecarga al genérico con el fin de atender esta llamada de forma procedimental.
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            Bank savedEntity;

            savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();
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
            // Reload overwrites the tracked entity's property values with the stored ones, undoing
            // edits made through the bound model. The window itself is not closed here.
            DbContext.Entry(Model.Entity).Reload();
        }
    }
}
