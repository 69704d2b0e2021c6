using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add view model for a purchase order (or a subcontracted work order) with its rows, all in
    /// one context: the order starts with its counter, date, user, reason and status, and gets its
    /// number when it is saved.
    /// </summary>
    public class PurchaseOrderAddViewModel : BaseAddViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        private PurchaseOrderRowsInnerEditableListViewModel _purchaseOrderRowsInnerEditableListViewModel;

        /// <summary>
        /// Whether the order was saved, so closing the window does not ask to drop it.
        /// </summary>
        public bool IsSaved { get; private set; }

        public bool IsSubcontractorWork { get; }

        public override bool IsExportEnabled => !Model.Entity.IsNew;

        public PurchaseOrderRowsInnerEditableListViewModel PurchaseOrderRowsInnerEditableListViewModel =>
            _purchaseOrderRowsInnerEditableListViewModel ?? (_purchaseOrderRowsInnerEditableListViewModel =
                new PurchaseOrderRowsInnerEditableListViewModel(Model.Entity.PurchaseOrderRows, DbContext, Model.Entity, null));

        public PurchaseOrderAddViewModel(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, PurchaseOrderModel entityModel, bool isSubcontractorWork = false)
            : base(editableListViewModel, entityModel)
        {
            IsSubcontractorWork = isSubcontractorWork;
            Model.InitializeProperties(isSubcontractorWork);
        }

        /// <summary>
        /// A null result from Save is a failure and only shows the error message; the opener's list
        /// is refreshed after a save.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (Model.Save(DbContext) != null)
            {
                IsSaved = true;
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

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public override async Task Export()
        {
            await Export(Model, DbContext, Window);
        }

        /// <summary>
        /// Exports the saved order to PDF with the purchase order template, showing progress on the
        /// window; gives the files made (none when the order is not saved yet or nothing was
        /// written) and the order's number as stored. For an e-mail the file goes to the temporary folder
        /// rather than the order's attachments.
        /// </summary>
        public static async Task<(List<string> filePaths, string purchaseOrderNumber)> Export(PurchaseOrderModel model, ErpDatabaseContainer dbContext, MetroWindow window, bool isForEmail = false)
        {
            var filePaths = new List<string>();
            if (model.Entity.IsNew)
            {
                return (filePaths, model.Entity.DocumentNumber);
            }

            var loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            try
            {
                var filePath = await PurchaseOrderModel.Export(model.Entity.Id, isForEmail ? System.IO.Path.GetTempPath() : "");
                if (!string.IsNullOrEmpty(filePath))
                {
                    filePaths.Add(filePath);
                }
            }
            finally
            {
                await loader.CloseAsync();
            }

            // The number as stored, which the save gave the order.
            var purchaseOrderNumber = dbContext.PurchaseOrders.Where(x => x.Id == model.Entity.Id).Select(x => x.DocumentNumber).FirstOrDefault();
            return (filePaths, purchaseOrderNumber);
        }
    }
}
