/*
 * Loads an existing product line by id into a model that shares this view model's DbContext, then
 * saves or discards the edits. Saving works like the add view: it refreshes the source list's
 * filter and queues a success or error message through the window's dispatcher. Cancelling closes
 * the dialog on the application dispatcher and then reloads the entity from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.ProductLines
{
    public class ProductLineEditViewModel : BaseEditViewModel<ProductLineModel, ProductLine>
    {
        public ProductLineEditViewModel(IEditableListViewModel<ProductLineModel, ProductLine> editableListViewModel, int productLineId) : base(editableListViewModel, productLineId)
        {
            // The model is built on the same DbContext that SaveAsync and CancelAsync use, so both
            // act on this one tracked entity.
            Model = new ProductLineModel(productLineId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });


            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // ReloadAsync overwrites the tracked entity's values with the stored ones. Any edits
            // made before cancelling are lost, so nothing unsaved is left in the context.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
