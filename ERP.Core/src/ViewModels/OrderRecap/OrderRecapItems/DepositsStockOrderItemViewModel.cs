/*
 * Works out this production order row's product stock in each deposit the row's transactions
 * touch, keyed by deposit description. The result is built once, on first read of
 * OrderRecapDepositStockList, and then kept. IsActive reads that list, so asking whether the item
 * is active triggers the database load. It is true only when some deposit holds nonzero stock.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class DepositsStockOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {

        public override bool IsVisible { get => true; set { } }

        public override bool IsActive { get => OrderRecapDepositStockList.Any(); set { } }

        List<int> _userProductGroups;
        /// <summary>
        /// Cache for the per-deposit stock; null means not yet loaded. It is never reset, so later
        /// reads return the values from the first load.
        /// </summary>
        private Dictionary<string, decimal> _orderRecapDepositStockList;
        public Dictionary<string, decimal> OrderRecapDepositStockList
        {
            get
            {
                // With no model, a new empty dictionary is returned on each read and the cache
                // stays null.
                if (Model != null)
                {
                    if (_orderRecapDepositStockList == null)
                    {
                        _orderRecapDepositStockList = new Dictionary<string, decimal>();
                        // A separate context, disposed once the dictionary is filled.
                        using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Deposit ids come from this row's non-deleted transaction rows in
                            // allowed product groups; an empty group list allows all groups.
                            var depositIds = _DbContext.ProductTransactionRows.Where(x => x.ProductionOrderRowId == Model.Entity.Id && !x.IsDeleted && (_userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)).Select(x => x.ProductTransaction.DepositId).ToList();
                            // Holder deposits count too, but only where the transaction has one
                            // set.
                            var holderDepositIds = _DbContext.ProductTransactionRows.Where(x => x.ProductionOrderRowId == Model.Entity.Id && x.ProductTransaction.HolderDepositId != null && !x.IsDeleted && (_userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)).Select(x => x.ProductTransaction.HolderDepositId.Value).ToList();
                            // The union merges both sets without repeats: deposits [4, 4, 9] and
                            // holders [9, 12] give [4, 9, 12].
                            depositIds = depositIds.Union(holderDepositIds).ToList();
                            foreach (var depositId in depositIds.Distinct())
                            {
                                // First throws if no Deposit has this id. The comparison with the
                                // subcontractor work deposit type becomes a flag passed to the
                                // stock calculation.
                                var isSubContractorDeposit = _DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.DepositTypeId).First() == DepositModel.SubcontractorWorkDepositTypesId;
                                var ProductCurentStok = ProductTransactionHelpers.GetProductCurrentStock(Model.Entity.ProductId, null, null, depositId, null, Model.Entity.Id, null, isSubContractorDeposit, true);
                                // Deposits with zero stock are left out; negative stock is kept.
                                if (ProductCurentStok != 0)
                                {
                                    // Entries are keyed by deposit description, so Dictionary.Add
                                    // throws if two deposits share a description.
                                    _orderRecapDepositStockList.Add(_DbContext.Deposits.Where(x => x.Id == depositId).Select(x => x.Description).First(), ProductCurentStok);
                                }
                            }
                        }
                    }
                    return _orderRecapDepositStockList;
                }

                return new Dictionary<string, decimal>();
            }
        }
        public DepositsStockOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            _userProductGroups = userProductGroups;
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
