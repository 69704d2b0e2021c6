/*
 * Computes a product's stock in quality-type deposits and in subcontractor work from its
 * transaction rows. It does this by filtering the product's live rows, giving each row a signed
 * quantity and summing them. Both stock getters cache their total in a private property where zero
 * means not yet computed, so a true zero total is queried again on every read. The deposit type
 * ids come from application settings, and each query runs in its own short-lived database context.
 * IsQualityDepositsStockAvailable reads QualityDepositsStock and so may trigger that computation.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for Product
    /// </summary>
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached quality total; zero marks it as stale, so assigning zero through the setter
        /// forces the next get to query again.
        /// </summary>
        private decimal _qualityDepositsStock { get; set; }
        public decimal QualityDepositsStock
        {
            get
            {
                if (_qualityDepositsStock == decimal.Zero)
                {
                    int qualityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");

                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Rows count only when their transaction type is managed, either side of
                        // the transaction is a quality deposit, and the row is neither deleted nor
                        // suspended.
                        var isAnyQualityDeposits = dbContext.ProductTransactionRows
                            .Where(x => (x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId)
                            && ((x.ProductTransaction.Deposit.DepositTypeId == qualityId) || (x.ProductTransaction.HolderDeposit.DepositTypeId == qualityId))
                            && (x.IsDeleted == false)
                            && (x.ProductId == Entity.Id)
                            && !x.IsSuspended);

                        // A move between two quality deposits contributes zero, since stock
                        // neither enters nor leaves quality. Sign is -1 for an outbound row whose
                        // holder is missing, or is non-quality while the deposit is quality. It is
                        // also -1 for an inbound row from a quality holder into a non-quality
                        // deposit, and +1 otherwise. For example, inbound 8 into quality and
                        // outbound 5 out of it give 8 - 5 = 3.
                        var qualityDepositsRows = isAnyQualityDeposits.Select(i => new
                        {
                            MainQuantity = dbContext.ProductTransactionRows
                                .Where(x => x.Id == i.Id)
                                .Select(xx => (xx.ProductTransaction.Deposit.DepositTypeId == qualityId) && (xx.ProductTransaction.HolderDeposit.DepositTypeId == qualityId)
                                    ? decimal.Zero
                                    : i.MainQuantity)
                                .FirstOrDefault(),
                            Sign = dbContext.ProductTransactionRows
                                .Where(x => x.Id == i.Id)
                                .Select(xx => xx.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && (xx.ProductTransaction.HolderDeposit == null ||
                                    (xx.ProductTransaction.HolderDeposit != null &&
                                    xx.ProductTransaction.HolderDeposit.DepositTypeId != qualityId && xx.ProductTransaction.Deposit.DepositTypeId == qualityId)) ||
                                    xx.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                                    xx.ProductTransaction.HolderDeposit != null && xx.ProductTransaction.HolderDeposit.DepositTypeId == qualityId &&
                                    xx.ProductTransaction.Deposit.DepositTypeId != qualityId ? -1 : 1)
                                .FirstOrDefault()
                        });

                        // The Any check keeps Sum from running on an empty set, where the database
                        // sum would have no value to turn into a decimal.
                        _qualityDepositsStock = !qualityDepositsRows.Any()
                        ? decimal.Zero
                        : qualityDepositsRows
                            .Sum(x => x.MainQuantity * x.Sign);
                    }
                }

                return _qualityDepositsStock;
            }

            set
            {
                _qualityDepositsStock = value;
                NotifyPropertyChanged("QualityDepositsStock");
            }
        }

        public bool IsQualityDepositsStockAvailable
        {
            get
            {
                // Opens a context on each read. The result is true when the computed quality stock
                // is non-zero, or when the product has any non-deleted row in a non-deleted
                // transaction whose own deposit is quality type, even if the stock nets to zero.
                // Unlike the stock query, this check does not look at suspension or management
                // type.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int qualityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
                    return (QualityDepositsStock != decimal.Zero || dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductId == Entity.Id
                    && (x.ProductTransaction.Deposit.DepositTypeId == qualityId)).Any() ? true : false);
                }
            }
        }

        /// <summary>
        /// Same zero-as-stale cache as the quality total; with no setter, a non-zero value is never
        /// recomputed for this instance.
        /// </summary>
        private decimal _subcontractorWorkDepositsStock { get; set; }
        public decimal SubcontractorWorkDepositsStock
        {
            get
            {
                if (_subcontractorWorkDepositsStock == decimal.Zero)
                {
                    int subcontractorWorkId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:SubcontractorWork");

                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Any transaction type with a subcontractor treatment counts, whatever its
                        // deposits.
                        var isAnySubcontractorWork = dbContext.ProductTransactionRows
                            .Where(x => (x.ProductTransaction.TransactionType.SubcontractorTreatmentId != null)
                            && (x.IsDeleted == false)
                            && (x.ProductId == Entity.Id)
                            && !x.IsSuspended);

                        // Inbound rows are negative and all others positive, so outbound 10
                        // followed by inbound 4 leaves 6.
                        var subcontractorWorkRows = isAnySubcontractorWork.Select(i => new
                        {
                            i.MainQuantity,
                            Sign = dbContext.ProductTransactionRows
                                .Where(x => x.Id == i.Id)
                                .Select(xx => xx.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId ? -1 : 1)
                                .FirstOrDefault()
                        });

                        _subcontractorWorkDepositsStock = !subcontractorWorkRows.Any()
                        ? decimal.Zero
                        : subcontractorWorkRows
                            .Sum(x => x.MainQuantity * x.Sign);
                    }
                }

                return _subcontractorWorkDepositsStock;
            }
        }
    }
}
