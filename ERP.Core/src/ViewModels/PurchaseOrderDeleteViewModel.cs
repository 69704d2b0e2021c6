using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using LinqKit;

namespace ERP.Core.ViewModels
{
    /// <summary>
    ///     Модель представления вывода Pallet в бассейн ожидания
    /// </summary>
    public class PurchaseOrderRowGhostPalletExportModel
    {
        public int CurrentLabelNumber { get; set; }

        public decimal PalletQuantity { get; set; }

        public PurchaseOrderRowModel PurchaseOrderRowModel { get; set; }
    }
    
    /// <summary>
    ///     Модель представления для удаления PurchaseOrder
    /// </summary>
    public class PurchaseOrderDeleteViewModel : BaseDeleteViewModel<PurchaseOrderModel, PurchaseOrder>
    {
        /// <summary>
        ///     Конструктор
        /// </summary>
        public PurchaseOrderDeleteViewModel(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel,
            PurchaseOrderModel model)
            : base(editableListViewModel, model)
        {
        }

        /// <summary>
        ///     Удалить без вопросов.
        /// </summary>
        public override void Delete()
        {
            // A fresh context per delete, so nothing tracked carries over.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, only the explicit includes below are loaded.
                dbContext.Configuration.LazyLoadingEnabled = false;

                // Rows and their arrivals are included so the context tracks them along with the
                // order. First() throws if the order is already gone.
                PurchaseOrder dbModel =
                    dbContext.PurchaseOrders.Include(nameof(PurchaseOrder.PurchaseOrderRows))
                        .Include($"{nameof(PurchaseOrder.PurchaseOrderRows)}.{nameof(PurchaseOrderRow.Arrivals)}")
                        .Where(x => x.Id == Model.Entity.Id).First();

                dbContext.PurchaseOrders.Remove(dbModel);
                
                // All removals tracked by the context are written in one SaveChanges call.
                dbContext.SaveChanges();
            }
            (SourceEditableListViewModel as PurchaseOrdersEditableListViewModel).Filter();
        }
    }
}
