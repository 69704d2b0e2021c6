/*
 * Adds a VAT record. SaveAsync saves the model through DbContext, refreshes the source list and
 * reports the outcome on the window's message queue, while CancelAsync only closes the dialog.
 * Neither method awaits anything, so both finish synchronously.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class VatAddViewModel : BaseAddViewModel<VatModel, ERP.Database.Vat>
    {
        #region Constructors

        // Main Constructor
        public VatAddViewModel(IEditableListViewModel<VatModel, ERP.Database.Vat> editableListViewModel,
            VatModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        #endregion
        #region Methods

        // Save
        public override async Task<bool> SaveAsync()
        {
            // A non-null result from Save counts as success. The source list is then filtered
            // again so it reflects the save, and the message is posted through the window's
            // dispatcher so it runs on its UI thread.
            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar",""));
                });
                return false;
            }
        }

        // Cancel
        public override async Task CancelAsync()
        {
            // Closes the dialog on the application's UI thread through its dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        #endregion
    }
}
