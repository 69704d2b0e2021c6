/*
 * Drives the dialog that edits an existing purchase order reason and its transaction-type rows.
 * The constructor loads the reason by id. The inner list is filled on first read with that
 * reason's rows not flagged as deleted. SaveAsync saves the reason and then every row, and only
 * afterwards reports success or failure. CancelAsync closes the dialog and reloads an existing
 * entity so its unsaved edits are dropped from the context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Extensions;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderReasonEditViewModel : BaseEditViewModel<PurchaseOrderReasonModel, PurchaseOrderReason>
    {
        private PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel;

        public PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel
        {
            get
            {
                if (_purchaseOrderReasonsTransactionTypesInnerEditableListViewModel == null)
                {
                    // The query runs once, on the first read, and rows flagged IsDeleted stay out
                    // of the list; later changes in the database are not picked up by this
                    // instance.
                    _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel = new PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel(new ObservableCollection<PurchaseOrderReasonTransactionType>(DbContext.PurchaseOrderReasonsTransactionTypes.Where(x=>x.PurchaseOrderReasonId == Model.Entity.Id && x.IsDeleted == false).ToList()), DbContext, Model.Entity.Id);
                }
                return _purchaseOrderReasonsTransactionTypesInnerEditableListViewModel;
            }
        }

        public PurchaseOrderReasonEditViewModel(IEditableListViewModel<PurchaseOrderReasonModel, PurchaseOrderReason> editableListViewModel, int purchaseOrderReasonId) : base(editableListViewModel, purchaseOrderReasonId) 
        {
            // Loads the model for the given id through this view model's DbContext, so
            // InitializeViewModel runs with that model in place.
            Model = new PurchaseOrderReasonModel(purchaseOrderReasonId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            PurchaseOrderReason purchaseOrderReason = Model.Save(DbContext);

            // Rows are saved before the result of the reason save is checked, so they are saved
            // even when it returned null. No reason Id is assigned to them here, unlike in the add
            // dialog.
            foreach (PurchaseOrderReasonsTransactionTypeCollectionItemViewModel purchaseOrderReasonsTransactionTypeCollectionItemViewModel in  this.PurchaseOrderReasonsTransactionTypesInnerEditableListViewModel.PurchaseOrderReasonsTransactionTypeCollectionItemViewModels)
            {
                purchaseOrderReasonsTransactionTypeCollectionItemViewModel.Model.Save(DbContext);
            }

            if (purchaseOrderReason != null)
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
            // A new entity has no stored row to reload. For an existing one, ReloadAsync
            // overwrites its values with the database values, so edits left in the shared
            // DbContext are not written by a later SaveChanges.
            if (Model.Entity.IsNew == false)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
