/*
 * Computes a product's signed stock quantity across deposits of the configured extern type, and
 * whether any such stock or movement exists. The stock total is summed from transaction rows by a
 * database query, cached in a private field, and re-queried while that field holds zero. The
 * availability check reads that total first and falls back to a simpler existence query.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// The model class that represents all the details of a specific product.
    /// </summary>
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        #region Extern Stock:

        /// <summary>
        /// Cache for ExternDepositsStock, where zero means the total has not been computed yet.
        /// </summary>
        private decimal _externDepositsStock { get; set; }

        /// <summary>
        /// Calculates and returns the all the exchanges from the all the extern deposits
        /// where the type id is different than NOT_MANAGED
        /// </summary>
        public decimal ExternDepositsStock
        {
            get
            {
                // A computed total of zero cannot be told apart from an empty cache, so a product
                // with no net extern stock is queried again on every read.
                if (_externDepositsStock == 0)
                {
                    // The extern deposit type id comes from app settings, so the filters below
                    // depend on that configured value.
                    int externId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
                    // A context is created and disposed per computation. The query keeps rows that
                    // are not deleted or suspended, belong to this product, and have a managed
                    // transaction type with either deposit being extern. Each row's quantity gets
                    // a sign of -1 or +1. Sum runs only after Any finds rows, so an empty set
                    // gives 0.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _externDepositsStock = dbContext.ProductTransactionRows
                                                        .Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId &&
                                                                                                (x.ProductTransaction.Deposit.DepositTypeId == externId ||
                                                                                                 x.ProductTransaction.HolderDeposit.DepositTypeId == externId) &&
                                                                                                 x.IsDeleted == false &&
                                                                                                 x.ProductId == Entity.Id &&
                                                                                                 !x.IsSuspended)
                                                        .Select(x=>new
                                                        {
                                                            x.MainQuantity,
                                                            Sign = x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && (x.ProductTransaction.HolderDeposit == null || (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId != externId && x.ProductTransaction.Deposit.DepositTypeId == externId)) ||
                                                                   x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == externId && x.ProductTransaction.Deposit.DepositTypeId != externId ?
                                                                   -1 :
                                                                    1
                                                        })
                                                        .Any() ?
                             dbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId && (x.ProductTransaction.Deposit.DepositTypeId == externId || x.ProductTransaction.HolderDeposit.DepositTypeId == externId) && x.IsDeleted == false && x.ProductId == Entity.Id && !x.IsSuspended)
                                                        .Select(x =>
                                                             new
                                                             {
                                                                 x.MainQuantity,
                                                                 Sign = x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && (x.ProductTransaction.HolderDeposit == null || (x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId != externId && x.ProductTransaction.Deposit.DepositTypeId == externId)) ||
                                                                        x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == externId && x.ProductTransaction.Deposit.DepositTypeId != externId ?
                                                                        -1 :
                                                                         1
                                                             }
                                                             )
                                                        .Sum(x => x.MainQuantity * x.Sign) :
                                                     0;
                }
                // Returns the cached total, or the value just queried.
                return _externDepositsStock;
            }
            // Assigning 0 clears the cache, so the next read queries the database again.
            set
            {
                _externDepositsStock = value;
                // Raises change notification for bindings, even when the value is unchanged.
                NotifyPropertyChanged(nameof(ExternDepositsStock));
            }
        }

        /// <summary>
        /// Returns <c> true </c> if the <see cref="ExternDepositsStock"/> property is different than 0;
        /// otherwise <c> false </c>
        /// </summary>
        public bool IsExternDepositsStockAvailable
        {
            // Recomputed on every read. Nothing caches it or raises notification for it.
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The same configured extern type id as in ExternDepositsStock.
                    int externId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");
                    // True if the signed total is non-zero or any row exists under an extern
                    // Deposit. The fallback ignores suspension, transaction type and holder
                    // deposit, so it is true when extern movements net to zero. For example, +5
                    // then -5 gives a total of 0, yet it is true. Reading ExternDepositsStock here
                    // may open a second context while this one is open.
                    return ExternDepositsStock != 0 ||
                           dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.Id && x.ProductTransaction.Deposit.DepositTypeId== externId).Any();
                }
            }
        }

        #endregion
    }
}
