using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Classe di tipo OrderItemViewModel per definire la viewmodel dell'elemento trasferimenti di Riepilogo ordine di modulo Order.
    /// </summary>
    public class TransfersOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Property

        /// <summary>
        /// [Viene usato]
        /// Membro per memorizzare la lista dei gruppi di prodotto collegati all'utente. Viene passato agli elementi dell'entity framework come condizione per
        /// individuare solo i gruppi di prodotto.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Membro per memorizzare la visibilità dell'elemento di Riepilogo ordine di modulo Order. Per questo model è sempre visibile.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Check se il membro is active è true or false. Attivo se ci sono trasferimenti collegati.
        /// </summary>
        public override bool IsActive { get => Model != null && TransferRowsNumber > 0; set { } }

        /// <summary>
        /// Lista di righe di trasferimento associate al model (ProductionOrderRows)
        /// </summary>
        public IEnumerable<DynaOutboundProductTransactionRowModel> TransferRowModels
        {
            // Not cached: each read requeries, so TransferRowsNumber and the bound list each run a
            // separate query.
            get
            {
                // With no model the getter returns null, not an empty sequence; callers must check
                // Model first, as TransferRowsNumber and IsActive do.
                if (Model != null)
                {
                    // Only rows whose transaction type has the deposit account type are taken, and
                    // the product-group filter applies only when the user list is non-empty.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // These three setting ids are read on every access but none of them is
                        // used in the query below.
                        int transactionTypeTreatmendOutboundId =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"),
                            transactionTypeNonFiscalId =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal"),
                            transactionTypeNonManagementId =
                            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:NotManaged");

                        // Materialised with ToList before the context closes; the wrapping Select
                        // stays lazy over in-memory entities.
                        return dbContext.ProductTransactionRows.Where(x => x.ProductionOrderRowId == Model.Entity.Id && !x.IsDeleted)
                                                                    .Where(x => x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
                                                                    .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                                                    .Include(x => x.MainMeasureUnit)
                                                                    .Include(x => x.ProductTransaction.Deposit)
                                                                    .Include(x => x.ProductTransaction.HolderDeposit)
                                                                    .Include(x => x.Product.ProductGroup)
                                                                    .AsNoTracking()
                                                                    .ToList()
                                                                    .Select(x => new DynaOutboundProductTransactionRowModel(x));
                                                                   
                    }
                }
                // Reached only when Model is null.
                return null;
            }
        }

        /// <summary>
        /// Numero di trasferimenti collegati
        /// </summary>
        public int TransferRowsNumber => Model != null ? TransferRowModels.Count() : 0;

        #endregion Property

        #region Constructor

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="model"></param>
        public TransfersOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            // The list is captured by reference and read on every query, so it must be non-null;
            // an empty list shows all product groups.
            _userProductGroups = userProductGroups;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Verifica se è possibile aprire.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        /// <returns></returns>
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        /// <summary>
        /// Apre elemento collegato.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }

        #endregion Methods
    }
}
