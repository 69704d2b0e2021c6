/*
 * Computes and caches a product's stock on extern deposits by summing signed quantities of its
 * transaction rows in the database. The getter recomputes only while the cached value is zero,
 * opening a new database context for each computation. The setter overwrites the cache and raises
 * change notification so bound views refresh. A nonzero value given to the setter is returned by
 * later reads without querying.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using Newtonsoft.Json;
    using System.Collections.Concurrent;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Xml.Serialization;

    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        ///     Cached stock of the product on deposits of type Extern
        /// </summary>
        private decimal _alternativeExternDepositsStock { get; set; }

        /// <summary>
        ///     Get all stock with <see cref="ProductTransaction.Deposit"/> or <see cref="ProductTransaction.HolderDeposit"/> of type Extern, for managed transaction types only
        /// </summary>
        public decimal AlternativeExternDepositsStock
        {
            get
            {
                // Zero means not yet computed, so a product whose real extern stock is zero is
                // queried again on every read.
                if (_alternativeExternDepositsStock == 0)
                {
                    // Id of the Extern deposit type comes from settings; every filter and sign
                    // test below compares deposit type ids against it.
                    int externId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");

                    // Crée un contexte de base de données, évite les ConcurrentException //
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A row counts only if it is not deleted, not suspended, belongs to this
                        // product, has a managed transaction type, and has an extern deposit or
                        // holder deposit. Each row becomes a quantity times a sign of -1 or 1, and
                        // the query provider translates both into the SQL. For example, an
                        // outbound row of 5 from an extern deposit with no holder deposit gives
                        // -5. An inbound row of 5 whose holder deposit is extern and whose deposit
                        // is not gives -5. An inbound row of 5 into an extern deposit gives 5, and
                        // a row between two extern deposits gives 0.
                        var rows = dbContext.ProductTransactionRows
                            .Where(x =>
                                        x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId
                                     && (x.ProductTransaction.Deposit.DepositTypeId == externId ||
                                        x.ProductTransaction.HolderDeposit.DepositTypeId == externId)
                                     && x.IsDeleted == false
                                     && x.ProductId == Entity.Id
                                     && !x.IsSuspended)
                                .Select(i => new
                                {
                                    // Un transfert entre deux dépôts externes ne compte pas //
                                    AlternativeQuantity = dbContext.ProductTransactionRows
                                        .Where(x => x.Id == i.Id)
                                        .Select(xx => xx.ProductTransaction.Deposit.DepositTypeId == externId
                                                   && xx.ProductTransaction.HolderDeposit.DepositTypeId == externId ? 0 : i.AlternativeQuantity)
                                        .FirstOrDefault(),

                                    // Met à jour le signe //
                                    Sign = dbContext.ProductTransactionRows
                                        .Where(x => x.Id == i.Id)
                                        .Select(xx => xx.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                                            && (xx.ProductTransaction.HolderDeposit == null || (xx.ProductTransaction.HolderDeposit.DepositTypeId != externId && xx.ProductTransaction.Deposit.DepositTypeId == externId))
                                            || xx.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                                            && xx.ProductTransaction.HolderDeposit != null
                                            && xx.ProductTransaction.HolderDeposit.DepositTypeId == externId
                                            && xx.ProductTransaction.Deposit.DepositTypeId != externId ? -1 : 1)
                                        .FirstOrDefault(),
                                });

                        // Any is checked first because Entity Framework's Sum over an empty result
                        // yields null, which cannot become a non-nullable decimal.
                        _alternativeExternDepositsStock = !rows.Any()
                            ? 0
                            : rows.Sum(x => x.AlternativeQuantity * x.Sign);
                    }
                }

                return _alternativeExternDepositsStock;
            }

            set
            {
                // Assigning zero empties the cache, so the next read queries the database again.
                _alternativeExternDepositsStock = value;
                NotifyPropertyChanged(nameof(AlternativeExternDepositsStock));
            }
        }

        private decimal _alternativeQualityDepositsStock { get; set; }
    }
}
