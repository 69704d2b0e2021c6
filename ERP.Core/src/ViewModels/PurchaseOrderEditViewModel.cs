using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for one purchase order with its rows, all in one context: the rows list
    /// edits the order's own rows, which are saved with the order.
    /// </summary>
    public class PurchaseOrderEditViewModel : BaseEditViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        private PurchaseOrderRowsInnerEditableListViewModel _purchaseOrderRowsInnerEditableListViewModel;
        private readonly List<int> _userProductGroups;

        /// <summary>
        /// Whether the order was opened from a purchase request (as the order it made).
        /// </summary>
        public bool IsFromPurchaseRequest { get; }

        /// <summary>
        /// The user's product groups are handed to the rows list, which opens it in view mode when
        /// a row is outside them.
        /// </summary>
        public PurchaseOrderRowsInnerEditableListViewModel PurchaseOrderRowsInnerEditableListViewModel =>
            _purchaseOrderRowsInnerEditableListViewModel ?? (_purchaseOrderRowsInnerEditableListViewModel =
                new PurchaseOrderRowsInnerEditableListViewModel(Model.Entity.PurchaseOrderRows, DbContext, Model.Entity, _userProductGroups));

        public PurchaseOrderEditViewModel(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, int purchaseOrderId, bool isFromPurchaseRequest = false, List<int> userProductGroups = null)
            : base(editableListViewModel, purchaseOrderId)
        {
            IsFromPurchaseRequest = isFromPurchaseRequest;
            _userProductGroups = userProductGroups;
            Model = new PurchaseOrderModel(purchaseOrderId, DbContext, new List<string> { nameof(PurchaseOrder.PurchaseOrderRows) });

            InitializeViewModel();
        }

        /// <summary>
        /// A null result from Save is a failure and only shows the error message; the opener's list
        /// (none from most screens) is refreshed after a save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) != null)
            {
                SourceEditableListViewModel?.Filter();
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

        /// <summary>
        /// Reloading undoes unsaved edits of the order in the shared context.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
