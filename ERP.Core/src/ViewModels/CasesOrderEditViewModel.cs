using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The edit screen of a saved cases (or roll cut) order: the cases order screen over the order
    /// loaded in the screen's own context, keeping its type and user; in view mode nothing is
    /// meant to be changed.
    /// </summary>
    public class CasesOrderEditViewModel : CasesOrderAddViewModel
    {
        public bool IsView { get; }

        public CasesOrderEditViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, int orderId, bool isView = false)
            : this(editableListViewModel, new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString), orderId, isView)
        {
        }

        private CasesOrderEditViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, ErpDatabaseContainer dbContext, int orderId, bool isView)
            : this(editableListViewModel, dbContext, new OrderModel(orderId, dbContext), isView)
        {
        }

        private CasesOrderEditViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, ErpDatabaseContainer dbContext, OrderModel model, bool isView)
            : base(editableListViewModel, model, model.Entity.TypeId, dbContext)
        {
            // The add screen gives a new order to the current user: the saved order keeps its own.
            var userId = dbContext.Entry(Model.Entity).Property(x => x.UserId);
            userId.CurrentValue = userId.OriginalValue;
            IsView = isView;
            ApplicationFunctionalityString = "Edit";
        }

        /// <summary>
        /// Exports the confirmation of the order with the given document number; the files made
        /// (none when there is no such order or nothing was exported).
        /// </summary>
        public static async Task<List<string>> ExportOrderConfirmationAsync(string documentNumber)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var orderId = dbContext.Orders.Where(x => !x.IsDeleted && x.DocumentNumber == documentNumber).Select(x => x.Id).FirstOrDefault();
                if (orderId == 0)
                    return new List<string>();

                var result = await OrderConfirmationHelper.ExportOrderConfirmationPDF(orderId, Application.Current.MainWindow as DynaWindow, dbContext);
                return string.IsNullOrWhiteSpace(result.GeneratedFile) ? new List<string>() : new List<string> { result.GeneratedFile };
            }
        }
    }
}
