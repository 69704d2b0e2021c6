/*
 * Builds, for one production order row, two lists of transaction rows: load rows and unload rows.
 * Each list takes the non-deleted rows of non-deleted transactions whose type matches a pair of
 * treatment ids read from app settings. Both lists are filled once in the constructor and are not
 * refreshed afterwards. A null model gives two empty lists.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class AvailableBilledStockOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// The getter returns true and the setter discards any value, so the item stays visible
        /// whatever its data.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        public override bool IsActive { get => true; set { } }

        public ObservableCollection<ProductTransactionRowModel> LoadTransactionModels { get; set; }
        public ObservableCollection<ProductTransactionRowModel> UnloadTransactionModels { get; set; }
        public AvailableBilledStockOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            // A transaction's rows count as load rows only when its type matches both this id and
            // tpLoadId; the unload pair below works the same way.
            var LoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
            var tpLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyLoad");
            var unloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
            var tpUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyUnload");
            if (model != null)
            {
                // Non-deleted load transactions are expanded to their rows, then kept if not
                // deleted, linked to this row's entity and in an allowed product group. An empty
                // userProductGroups list means no group filter: groups [3, 7] keep only rows whose
                // product group is 3 or 7, while [] keeps every row. ToList runs the query before
                // each row is wrapped in a ProductTransactionRowModel.
                this.LoadTransactionModels = new ObservableCollection<ProductTransactionRowModel>(DbContext.ProductTransactions.Where(x => !x.IsDeleted && x.TransactionType.TreatmentId == LoadId && x.TransactionType.ThirdPartyTreatmentId == tpLoadId).SelectMany(x => x.ProductTransactionRows).Where(x => !x.IsDeleted && x.ProductionOrderRowId == model.Entity.Id && (userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)).ToList().Select(x => new ProductTransactionRowModel(x)));
                // Same query as the load list, using the outbound and third-party unload treatment
                // ids.
                this.UnloadTransactionModels = new ObservableCollection<ProductTransactionRowModel>(DbContext.ProductTransactions.Where(x => !x.IsDeleted && x.TransactionType.TreatmentId == unloadId && x.TransactionType.ThirdPartyTreatmentId == tpUnloadId).SelectMany(x => x.ProductTransactionRows).Where(x => !x.IsDeleted && x.ProductionOrderRowId == model.Entity.Id && (userProductGroups.Any() ? userProductGroups.Contains(x.Product.ProductGroupId) : true)).ToList().Select(x => new ProductTransactionRowModel(x)));
            }
            else
            {
                // A null model still gets two empty collections, so bindings never receive null
                // lists.
                this.LoadTransactionModels = new ObservableCollection<ProductTransactionRowModel>();
                this.UnloadTransactionModels = new ObservableCollection<ProductTransactionRowModel>();
            }
        }

        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            

            base.OpenCommand(productionOrderRow);
        }
    }
}
