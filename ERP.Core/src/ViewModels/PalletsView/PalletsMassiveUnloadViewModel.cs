/*
 * Unloads many pallets at once into machine transformation documents. The constructor removes
 * duplicate pallet ids, counts the distinct deposits for the summary, and starts loading the
 * earliest date valid for all the pallets. The transaction type and machine combos are loaded on
 * first read, and CanConfirm is re-checked on each validation tick. Confirm calls
 * _createProductTransactions inside one database transaction. That method checks the pallets and
 * builds one ProductTransaction per deposit, with one row per product and production order row. It
 * attaches the pallets, saves, assigns document numbers from counters and commits. A non-empty
 * CreatedProductTransactionIds means success and closes the window.
 */
namespace ERP.Core.ViewModels.PalletsView
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Database.Views;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Components.NotificationAlert;
    using ERP.Domain.Extensions;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities.MathExtensions;
    using MahApps.Metro.Controls.Dialogs;
    using Notification.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;

    public class PalletsMassiveUnloadViewModel : BaseViewModel
    {
        #region Fields

        private DelegateCommand _confirmCommand;
        /// <summary>
        /// Both combo caches fill on first read and are never reloaded while the window is open.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems;
        private Dictionary<int, string> _machinesComboItems;

        private int? _transactionTypeId;
        private int? _machineId;
        /// <summary>
        /// Starts at today and may be moved forward by _loadMinimumDate once the earliest common
        /// pallet date arrives.
        /// </summary>
        private DateTime? _documentDate = DateTime.Today;
        private DateTime? _minimumDate;

        /// <summary>
        /// Set while Confirm runs so CanConfirm returns false and the tick refresh keeps the button
        /// disabled against a second submit.
        /// </summary>
        private bool _isSaving;

        #endregion

        #region DelegateCommands

        public DelegateCommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                {
                    _confirmCommand = new DelegateCommand(
                        param =>
                        {
                            this.Confirm();
                        },
                        param =>
                        {
                            return this.CanConfirm();
                        }
                    );
                }

                return _confirmCommand;
            }
        }

        #endregion

        #region Combos

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        // Only non-deleted transaction types qualify. Each must have the
                        // transformation treatment, the machine account type, a management value
                        // other than not-managed, and UDC handling.
                        _transactionTypesComboItems = transactionTypeModel
                                                        .GetEntities(x => x.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                                                                          x.AccountTypeId == DynaTransactionTypeModel.MachineAccountTypeId &&
                                                                          x.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId &&
                                                                          x.IsUdcHandled &&
                                                                          !x.IsDeleted)
                                                        .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                        .OrderBy(x => x.Value)
                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel
                                                .GetEntities(x => !x.IsDeleted)
                                                .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                                                .OrderBy(x => x.Value)
                                                .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        #endregion

        #region Properties

        public List<int> PalletIds { get; private set; }

        public int DepositsCount { get; private set; }

        public string SummaryText
        {
            get
            {
                // The resource text takes the distinct pallet count as its first argument and the
                // deposit count as its second.
                return string.Format(App.Resources.GetByKey("PalletsViewList.MassiveUnload.Summary.Text"), this.PalletIds.Count, this.DepositsCount);
            }
        }

        public int? TransactionTypeId
        {
            get
            {
                return _transactionTypeId;
            }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        public int? MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public DateTime? DocumentDate
        {
            get
            {
                return _documentDate;
            }
            set
            {
                _documentDate = value;
                NotifyPropertyChanged(nameof(DocumentDate));
            }
        }

        /// <summary>
        /// Stays empty on failure, so callers can tell whether any document was created.
        /// </summary>
        public List<int> CreatedProductTransactionIds { get; private set; } = new List<int>();

        public DateTime? MinimumDate
        {
            get
            {
                return _minimumDate;
            }
            set
            {
                _minimumDate = value;
                NotifyPropertyChanged(nameof(MinimumDate));
            }
        }

        #endregion

        #region Constructor

        public PalletsMassiveUnloadViewModel(List<PalletItem> palletItems) 
            : base(true)
        {
            // Example: items (id 5, deposit 1), (id 5, deposit 1), (id 7, deposit 2) give
            // PalletIds [5, 7] and DepositsCount 2. The duplicate-free list matters for the count
            // comparison in _createProductTransactions.
            this.PalletIds = palletItems
                                .Select(x => x.Id)
                                .Distinct()
                                .ToList();

            this.DepositsCount = palletItems
                                    .Select(x => x.DepositId)
                                    .Distinct()
                                    .Count();

            // Not awaited, so the constructor returns before MinimumDate is known. Until it
            // arrives, CanConfirm applies no date limit.
            this._loadMinimumDate();
        }

        #endregion

        #region Validations

        public override Task OnValidationTickElapsed()
        {
            this.ConfirmCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Methods

        public bool CanConfirm()
        {
            // Confirm needs pallets, a transaction type, a machine and a date. Each later read of
            // .Value depends on these checks.
            if (this._isSaving || 
                !this.PalletIds.Any() ||
                TransactionTypeId.IsNullOrZero() ||
                MachineId.IsNullOrZero() ||
                DocumentDate == null)
            {
                return false;
            }

            // Only the date parts are compared. Example: MinimumDate on the 10th and DocumentDate
            // on the 9th disables the button, while the 10th at any hour enables it.
            if (this.MinimumDate.HasValue && 
                this.DocumentDate.Value.Date < this.MinimumDate.Value.Date)
            {
                return false;
            }

            return true;
        }

        public async Task Confirm()
        {
            this._isSaving = true;
            var loader = await DialogManager.ShowProgressAsync(this.Window, string.Empty, string.Empty, isCancelable: false);
            loader.SetIndeterminate();

            try
            {
                // Any exception is turned into an error notification. Because nothing was
                // committed, the database keeps none of the partial work.
                CreatedProductTransactionIds = await this._createProductTransactions();
            }
            catch (Exception e)
            {
                CreatedProductTransactionIds = new List<int>();
                NotificationAlertManager.Send(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"), e.Message, NotificationType.Error);
            }

            await loader.CloseAsync();
            this._isSaving = false;

            // Both a failure and the invalid-pallets warning leave the list empty, so the window
            // stays open for another try.
            if (this.CreatedProductTransactionIds.Any())
            {
                NotificationAlertManager.Send(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"), string.Empty, NotificationType.Success);
                this.Window.Close();
            }
        }

        private async void _loadMinimumDate()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The earliest date valid for all selected pallets together is read from the
                // database. It may be null, and then no lower limit applies.
                this.MinimumDate = await dbContext.GetPalletsFirstAvailableCommonDateAsync(this.PalletIds);
            }

            // The date is only pushed forward, never back. Example: DocumentDate on the 3rd and
            // MinimumDate on the 5th set DocumentDate to the 5th, while a DocumentDate on the 8th
            // is left alone.
            if(this.MinimumDate.HasValue && 
               this.DocumentDate.HasValue &&
               this.DocumentDate.Value.Date < this.MinimumDate.Value.Date)
            {
                this.DocumentDate = this.MinimumDate.Value.Date;
            }
        }

        private async Task<List<int>> _createProductTransactions()
        {
            List<ProductTransaction> productTransactions = new List<ProductTransaction>();

            // Both saves below run inside this transaction. If an exception is thrown before
            // Commit, disposing the transaction rolls back everything written.
            using(ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (DbContextTransaction transaction = dbContext.Database.BeginTransaction())
            {
                List<Pallet> pallets = await dbContext.Pallets
                                                      .Where(x => this.PalletIds.Contains(x.Id))
                                                      .Include(x => x.DepositLocation)
                                                      .Include(x => x.InboundProductTransactionRow)
                                                      .ToListAsync();

                // Because PalletIds has no duplicates, a shorter result means some id no longer
                // exists. Deleted, already unloaded, or suspended-inbound pallets also reject the
                // whole batch. Returning here leaves the transaction uncommitted, so nothing is
                // saved.
                if (pallets.Count != this.PalletIds.Count || pallets.Any(x => x.IsDeleted || x.HasBeenDownloaded || (x.InboundProductTransactionRow != null && x.InboundProductTransactionRow.IsSuspended)))
                {
                    NotificationAlertManager.Send(App.Resources.GetByKey("PalletsViewList.MassiveUnload.InvalidPallets.Text"), string.Empty, NotificationType.Warning);
                    return new List<int>();
                }

                // One document is made per deposit of the pallet's location. Example: pallets in
                // deposits 1, 1 and 2 produce two ProductTransactions.
                foreach (var depositsPallets in pallets.GroupBy(x => x.DepositLocation.DepositId))
                {
                    ProductTransaction productTransaction = this._getProductTransaction(depositsPallets.Key);
                    // Within a deposit, pallets sharing product and production order row share one
                    // row. Example: A (product 10, row 3), B (10, 3) and C (10, none) give two
                    // rows, numbered 1 and 2.
                    foreach (var rowPallets in depositsPallets.GroupBy(x => Tuple.Create(x.ProductId, x.ProductionOrderRowId)))
                    {
                        ProductTransactionRow productTransactionRow = await this._getProductTransactionRow(productTransaction, rowPallets.Key.Item1, rowPallets.Key.Item2, dbContext);
                        foreach (Pallet pallet in rowPallets)
                        {
                            // forceSave is false so the pallet changes are written only by the
                            // batch save below, inside the same transaction.
                            pallet.AddToTransformation(productTransactionRow, dbContext, forceSave: false);
                            // The new row has no database id yet, so the link is carried by the
                            // navigation property and its key is filled in when the row is
                            // inserted.
                            pallet.OutboundProductTransactionRowId = null;
                            pallet.OutboundProductTransactionRow = productTransactionRow;
                        }
                    }

                    productTransactions.Add(productTransaction);
                }

                dbContext.ProductTransactions.AddRange(productTransactions);
                // This first save inserts the documents, their rows and the pallet changes, which
                // gives the documents the ids that are returned at the end.
                await dbContext.SaveChangesAsync();

                // FirstAsync throws if no table entry matches. Confirm catches that, and the
                // rollback undoes the first save.
                int tableId = await dbContext.Tables
                                             .Where(x => x.EntityName == nameof(ProductTransaction) && !x.IsDeleted)
                                             .Select(x => x.Id)
                                             .FirstAsync();

                TransactionType transactionType = await dbContext.TransactionTypes
                                                                 .FirstAsync(x => x.Id == TransactionTypeId.Value);

                // Each document gets its own counter lookup, and the number taken is saved before
                // the next document is handled.
                foreach (ProductTransaction productTransaction in productTransactions)
                {
                    CounterModel mainCounterModel = CountersViewModel.GetCounter(tableId, SessionHandler.GetUser(), dbContext);
                    CounterModel correctCounterModel = DynaTransformationProductTransactionModel.GetCounterModel(productTransaction, transactionType, mainCounterModel, dbContext);
                    // When no counter model applies, the document keeps the DocumentNumber set in
                    // _getProductTransaction.
                    if (correctCounterModel != null)
                    {
                        productTransaction.DocumentNumber = correctCounterModel.GetNextAvailableCodeAndId(out int counterRowId);
                        productTransaction.DocumentNumberCounterId = counterRowId;
                    }

                    await dbContext.SaveChangesAsync();
                }

                // Only after this commit do the saves above become permanent.
                transaction.Commit();
            }

            return productTransactions.Select(x => x.Id).ToList();
        }

        private ProductTransaction _getProductTransaction(int depositId)
        {
            // The date is stored without its time part. MachineId stays nullable, although
            // CanConfirm already requires a machine.
            return new ProductTransaction()
            {
                TransactionTypeId = TransactionTypeId.Value,
                DocumentNumber = "#######",
                DocumentDate = this.DocumentDate.Value.Date,
                DepositId = depositId,
                MachineId = MachineId
            };
        }

        private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction, int productId, int? productionOrderRowId, ErpDatabaseContainer dbContext)
        {
            // FirstAsync throws if the product is missing, which aborts the whole batch through
            // Confirm.
            Product product = await dbContext.Products
                                             .Where(x => x.Id == productId)
                                             .AsNoTracking()
                                             .FirstAsync();

            ProductionOrderRow productionOrderRow = null;
            // If the id is set but the production order row is not found, the new row gets no
            // production order row and takes the product's certification.
            if (productionOrderRowId.HasValue)
            {
                productionOrderRow = await dbContext.ProductionOrderRows
                                                    .Where(x => x.Id == productionOrderRowId)
                                                    .AsNoTracking()
                                                    .FirstOrDefaultAsync();
            }

            // RowNumber comes from the rows already attached, which works only because each row is
            // added further below before the next call. The first row gets 1, the second 2.
            ProductTransactionRow output = new ProductTransactionRow()
            {
                ProductTransaction = productTransaction,
                RowNumber = productTransaction.ProductTransactionRows.Count + 1,
                ProductionOrderRowId = productionOrderRow?.Id,
                ProductId = product.Id,
                ProductCategoryId = product.ProductCategoryId,
                Grammage = product.Grammage.GetValueOrDefault(),
                IsClosed = false,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                CertificationId = productionOrderRow != null ? productionOrderRow.CertificationId : product.CertificationId,
                Dimension1 = product.Dimension1.GetValueOrDefault(),
                Dimension2 = product.Dimension2.GetValueOrDefault(),
                Dimension3 = product.Dimension3.GetValueOrDefault(),
                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                VatId = product.VatId,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight
            };

            List<int> allowedProductCostCenterIds = await dbContext.ProductCostCenters
                                                                   .Where(x => !x.IsDeleted && x.ProductId == productId)
                                                                   .Select(x => x.CostCenterId)
                                                                   .ToListAsync();
            // A cost center is filled in only when the product has exactly one. With none or
            // several, it is left unset.
            if (allowedProductCostCenterIds.Count == 1)
            {
                output.CostCenterId = allowedProductCostCenterIds.First();
            }

            productTransaction.ProductTransactionRows.Add(output);

            return output;
        }

        #endregion
    }
}
