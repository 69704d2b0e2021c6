/*
 * Drives the dialog that creates a purchase order reason together with its transaction-type rows.
 * The rows live in an inner editable list that starts empty. SaveAsync saves the reason through
 * the model first, then puts the new reason's Id on every row and saves each one. After that it
 * re-runs the source list's filter and shows a snackbar message. If the reason cannot be saved, no
 * row is saved, and CancelAsync only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonAddViewModel : BaseAddViewModel<PurchaseOrderReasonModel, PurchaseOrderReason>
    {
        #region Fields

        private PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel;

        #endregion Fields

        #region Properties

        public PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel
        {
            get
            {
                if (_purchaseOrderReasonsTransactionTypesInnerEditableListViewModel == null)
                {
                    // The list is built on first read with an empty collection and the entity's Id
                    // at that moment; rows receive the saved reason's Id only in SaveAsync.
                    _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel = new PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel(new ObservableCollection<PurchaseOrderReasonTransactionType>(), DbContext, Model.Entity.Id);
                }
                return _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel;
            }
        }

        #endregion Properties

        #region Constructors

        public PurchaseOrderReasonAddViewModel(IEditableListViewModel<PurchaseOrderReasonModel, PurchaseOrderReason> editableListViewModel, PurchaseOrderReasonModel entityModel) : base(editableListViewModel, entityModel) { }

        #endregion Constructors

        #region Commands Methods

        public override async Task<bool> SaveAsync()
        {
            PurchaseOrderReason purchaseOrderReason = Model.Save(DbContext);
            // A null result from Model.Save means the reason was not saved, so the error message
            // is shown and false is returned without touching the rows.
            if (purchaseOrderReason != null)
            {
                foreach (PurchaseOrderReasonsTransactionTypeCollectionItemViewModel purchaseOrderReasonsTransactionTypeCollectionItemViewModel in this.PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel.PurchaseOrderReasonsTransactionTypeCollectionItemViewModels)
                {
                    // Rows are saved after the reason because they need its Id. For example, a
                    // reason saved with Id 12 gives every row PurchaseOrderReasonId 12 before that
                    // row's own save.
                    purchaseOrderReasonsTransactionTypeCollectionItemViewModel.Model.Entity.PurchaseOrderReasonId = purchaseOrderReason.Id;
                    purchaseOrderReasonsTransactionTypeCollectionItemViewModel.Model.Save(DbContext);
                }
                // Re-running the source list's filter reloads it so the new reason can appear
                // there.
                SourceEditableListViewModel.Filter();

                // The message is enqueued through the window's dispatcher so it runs on that
                // window's UI thread.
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
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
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
        #endregion Commands Methods
    }
}
