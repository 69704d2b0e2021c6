/*
 * Edits an existing wrapping type loaded by id and saves it through the shared context, then
 * refreshes the source list. Cancelling closes the dialog and discards unsaved changes.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.WrappingTypes
{
    public class WrappingTypeEditViewModel : BaseEditViewModel<WrappingTypeModel, WrappingType>
    {
        public WrappingTypeEditViewModel(IEditableListViewModel<WrappingTypeModel, WrappingType> editableListViewModel, int wrappingTypeId) : base(editableListViewModel, wrappingTypeId)
        {
            // The model is loaded from DbContext before InitializeViewModel runs, so
            // initialization sees the stored values.
            Model = new WrappingTypeModel(wrappingTypeId, DbContext);

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            WrappingType savedWrappingType = Model.Save(DbContext);

            if (savedWrappingType != null)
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
            Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar",""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            if (!Model.Entity.IsNew)
            {
                // Reloading overwrites the tracked entity with its database values. This discards
                // edits that would otherwise stay in the context after the dialog closes. It is
                // skipped for entities marked new.
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

    }
}
