/*
 * Edits a routing held in a parent list without writing to the database itself. Saving and Cancel
 * both refresh the parent list's default collection view so its rows show the models' current
 * values, then close the dialog; neither reverts the model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Extensions;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowRoutingEditViewModel : BaseEditViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting>
    {
        public ProductionOrderRowRoutingEditViewModel(IEditableListViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting> editableListViewModel, ProductionOrderRowRoutingModel model) : base(editableListViewModel, model)
        {
        }

        public async override Task<bool> SaveAsync()
        {
            // The method contains no await, so the save runs synchronously on the caller's thread.
            return _save();
        }

        public bool _save()
        {
            try
            {
                if (SourceEditableListViewModel != null)
                {
                    // Refreshing the default view rebuilds the shared collection's view, including
                    // sorting and filtering, without touching the models.
                    CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();
                }
                CloseDialog();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
                return false;
            }
        }

        public async override Task CancelAsync()
        {
            // CancelAsync only closes the dialog, marshalled to the UI thread, while Cancel also
            // refreshes the list.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }

        public override void Cancel()
        {
            if (SourceEditableListViewModel != null)
            {
                CollectionViewSource.GetDefaultView(SourceEditableListViewModel.ModelsList).Refresh();
            }

            CloseDialog();
        }

        public override void Delete() {

        }
    }
}
