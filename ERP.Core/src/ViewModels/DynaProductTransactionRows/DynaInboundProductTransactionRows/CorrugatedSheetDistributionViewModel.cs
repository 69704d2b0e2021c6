/*
 * Spreads the arrived quantity of an inbound corrugated-sheet receipt row across the matching
 * purchase order rows of the same order, then writes each share as its own product transaction
 * row. LoadCorrugatedSheetRows queries the matching order rows, gives each a percentage of the
 * ordered total and sets the arrived quantity to their received sum. OpenDistribution shows a
 * dialog bound to this object, and Validate decides whether the dialog may close. Changing
 * ArrivedQuantity re-spreads it across the rows, while a row edit calls back to resync the total;
 * both paths write the total into the row model's MainQuantity and then call UpdateQuantities.
 * SaveMany runs afterwards with a caller-supplied context, and none of the merging happens unless
 * the ShouldMergeRows setting is on.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using System;
using ERP.Core.ViewModels.Base;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Database;
using System.Linq;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using FluentValidation;
using FluentValidation.Results;
using MahApps.Metro.Controls.Dialogs;
using System.ComponentModel;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public class CorrugatedSheetDistributionViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the source for the load in progress; LoadCorrugatedSheetRows cancels and nulls it
        /// so that the getter creates a fresh one for the next load.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        private ObservableCollection<CorrugatedSheetRow> _corrugatedSheetRows;
        public ObservableCollection<CorrugatedSheetRow> CorrugatedSheetRows
        {
            get
            {
                if (_corrugatedSheetRows == null)
                {
                    _corrugatedSheetRows = new ObservableCollection<CorrugatedSheetRow>();
                }
                return _corrugatedSheetRows;
            }
        }

        public ProductTransactionRow ProductTransactionRow { get; set; }
        public DynaInboundProductTransactionRowModel ProductTransactionRowModel { get; set; }
        public bool MustManageDistribution
        {
            get
            {
                // True only with two or more rows, since a single row has nothing to split.
                return CorrugatedSheetRows.Any() && CorrugatedSheetRows.Count > 1;
            }
        }

        public decimal _arrivedQuantity;
        public decimal ArrivedQuantity
        {
            get
            {
                return _arrivedQuantity;
            }
            set
            {
                // When the merge setting is off, the assigned value is ignored and nothing is
                // notified.
                if (ShouldMergeRows)
                {
                    _setArrivedQuantity(value);
                    // Re-spreading runs only from this setter, so a change to the total made
                    // through _notifyChanges leaves the row split as it is.
                    _managePercentages();
                }
            }
        }

        private void _setArrivedQuantity(decimal value)
        {
            _arrivedQuantity = value;
            // Pushes the total into the row model before the UpdateQuantities callback runs, so
            // the callback sees the new quantity.
            ProductTransactionRowModel.MainQuantity = _arrivedQuantity;
            UpdateQuantities();
            NotifyPropertyChanged(nameof(ArrivedQuantity));
        }

        private void _managePercentages()
        {
            if (CorrugatedSheetRows.Any())
            {
                foreach (var row in CorrugatedSheetRows)
                {
                    row.CalculatePercentageQuantity(ArrivedQuantity);
                }
                // After each row recomputes its share, any gap between the row total and the
                // arrived quantity is taken off the last row, so the rows add up exactly; for
                // example, rows summing to 100.01 against 100 lose 0.01 from the last row.
                var diff = CurrentQuantity - ArrivedQuantity;
                CorrugatedSheetRows.Last().Quantity -= diff;
            }
        }

        public decimal CurrentQuantity
        {
            get
            {
                // DefaultIfEmpty makes an empty list sum to zero.
                return CorrugatedSheetRows.Select(x => x.Quantity).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// Handed to every CorrugatedSheetRow as its change callback, so editing a row resets the
        /// arrived quantity to the new row total.
        /// </summary>
        private void _notifyChanges()
        {
            _setArrivedQuantity(CurrentQuantity);
        }

        public void ArrivedQuantityChanged()
        {
            NotifyPropertyChanged(nameof(ArrivedQuantity));
        }

        public Action UpdateQuantities { get; set; }


        private DelegateCommand _openDistributionCommand;
        public DelegateCommand OpenDistributionCommand
        {
            get
            {
                if (_openDistributionCommand == null)
                {
                    // The lambda's OpenDistribution() binds to the private parameterless overload,
                    // which C# prefers over the public one that needs a default argument, so the
                    // command opens the window without reloading.
                    _openDistributionCommand = new DelegateCommand(param => OpenDistribution(), param => CanOpenDistribution());
                }
                return _openDistributionCommand;
            }
        }

        private bool CanOpenDistribution()
        {
            // Reads the setting on every call, so changing it takes effect at the next CanExecute
            // query.
            return ShouldMergeRows && MustManageDistribution;
        }

        private DelegateCommand _distributeCommand;
        public DelegateCommand DistributeCommand
        {
            get
            {
                if (_distributeCommand == null)
                {
                    _distributeCommand = new DelegateCommand(param => Distribute(), param => CanDistribute());
                }
                return _distributeCommand;
            }
        }

        public AbstractValidator<CorrugatedSheetDistributionViewModel> Validator { get; set; }
        public AbstractValidator<CorrugatedSheetDistributionViewModel> WarningValidator { get; set; }
        private IEnumerable _errors;
        public IEnumerable Errors
        {
            get
            {
                return _errors;
            }
            set
            {
                _errors = value;
                NotifyPropertyChanged(nameof(Errors));
                NotifyPropertyChanged(nameof(HasErrors));
            }
        }

        public bool HasErrors
        {
            get
            {
                // Only checks for at least one item; a null collection counts as no errors.
                return _errors != null && _errors.GetEnumerator().MoveNext();
            }
        }

        private IEnumerable _warnings;
        public IEnumerable Warnings
        {
            get
            {
                return _warnings;
            }
            set
            {
                _warnings = value;
                NotifyPropertyChanged(nameof(Warnings));
                NotifyPropertyChanged(nameof(HasWarnings));
            }
        }

        public bool HasWarnings
        {
            get
            {
                return _warnings != null && _warnings.GetEnumerator().MoveNext();
            }
        }

        public static bool ShouldMergeRows
        {
            get
            {
                // Static and read from application settings on each access, with no caching.
                return AppSettings.GetValue<bool>("ManufacturingInformations.ShouldPurchaseOrderMergeCorrugatedSheetRows");
            }
        }

        public CorrugatedSheetDistributionViewModel(DynaInboundProductTransactionRowModel productTransactionRowModel, Action updateQuantities) : base(false)
        {
            ProductTransactionRowModel = productTransactionRowModel;
            ProductTransactionRow = productTransactionRowModel.Entity;
            UpdateQuantities = updateQuantities;
        }

        /// <summary>
        /// A value other than None means a load is in flight; it is reset to None only after a load
        /// succeeds.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        public async Task LoadCorrugatedSheetRows()
        {
            // A newer call cancels the pending load, and nulling the field makes the
            // CancellationTokenSource getter build a new source for this call.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            CorrugatedSheetRows.Clear();
            // UI-bound state is changed through the main window's dispatcher because the rest of
            // the method may continue on another thread after an await; with no main window, these
            // updates are skipped.
            Application.Current.MainWindow?.Dispatcher.Invoke(() =>
            {
                OpenDistributionCommand.RaiseCanExecuteChanged();
                IsLoading = true;
            });
            // Short pause before the query; a call that arrives during it cancels the token that
            // this call takes next.
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // A null or zero purchase order row id leaves the list empty, and the arrived
                // quantity keeps its value.
                if (!ProductTransactionRow.PurchaseOrderRowId.IsNullOrZero())
                {
                    var loadedRows = await _loadCorrugatedSheetRows(_currentCancellationToken);

                    var currentQuantity = loadedRows.Select(x => x.Quantity).DefaultIfEmpty(decimal.Zero).Sum();
                    // Sets the arrived quantity to what the rows already received and syncs it
                    // into the row model, without re-spreading it by percentage.
                    _setArrivedQuantity(currentQuantity);

                    var sum = loadedRows.Select(x => x.PurchaseOrderRow.MainQuantity).DefaultIfEmpty(decimal.Zero).Sum();

                    foreach (var row in loadedRows)
                    {
                        // Each row's share is its ordered quantity over the total ordered; rows
                        // ordering 300 and 700 get 30 and 70. If the ordered total is zero, this
                        // throws, and the catch only clears IsLoading.
                        var percentage = (row.PurchaseOrderRow.MainQuantity * 100) / sum;
                        row.Percentage = percentage;
                        CorrugatedSheetRows.Add(row);
                    }
                }
                // Reached only on success; the list change is notified together with the command
                // state so that the button updates.
                _currentCancellationToken = CancellationToken.None;
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(CorrugatedSheetRows));
                    NotifyPropertyChanged(nameof(MustManageDistribution));
                    OpenDistributionCommand.RaiseCanExecuteChanged();
                });
            }
            catch (Exception)
            {
                // Any failure, including cancellation or a missing current row, ends loading
                // silently and keeps whatever rows were already added.
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name; this method only uses the token it is
        /// given.
        /// </summary>
        private async Task<List<CorrugatedSheetRow>> _loadCorrugatedSheetRows(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productGroupProductTypesId = ProductGroupProductTypes.CorrugatedSheet;

                Product product = null;
                // When the product on the receipt row is not a corrugated sheet, the query is
                // skipped and an empty list is returned.
                if (CheckIfProductIsCorrugatedSheet(dbContext, out product))
                {
                    var purchaseOrderRow = await dbContext.PurchaseOrderRows.Where(x => x.Id == ProductTransactionRow.PurchaseOrderRowId).FirstAsync(_currentCancellationToken);
                    // Loads every undeleted corrugated-sheet row of the same purchase order.
                    // Evaded is the summed MainQuantity of undeleted transaction rows already
                    // linked to each order row. Quality and sheet size come from the BOM detail of
                    // the first BOM component using the product, or from the product sheet detail
                    // when there is none.
                    var result = await dbContext.PurchaseOrderRows
                        .Where(x => x.PurchaseOrderId == purchaseOrderRow.PurchaseOrderId && !x.IsDeleted)
                        .Where(x => x.Product.ProductGroup.Material.ProductTypeId == productGroupProductTypesId)
                        .Select(x => new
                        {
                            x,
                            Evaded = dbContext.ProductTransactionRows.Where(y => y.PurchaseOrderRowId == x.Id && !y.IsDeleted).Select(y => y.MainQuantity).DefaultIfEmpty(0).Sum(),
                            x.ProductionOrderRow.Order.Customer,
                            x.ProductionOrderRow.Order,
                            x.ProductionOrderRow,
                            x.CertificationId,
                            x.DeclarationId,
                            BomDetail = dbContext.BomComponents.Where(y => y.ProductId == x.ProductId).FirstOrDefault().Bom.BomDetail,
                            ProductSheetDetail = dbContext.ProductSheetDetails.Where(y => y.ProductId == x.ProductId).FirstOrDefault()
                        })
                        .Select(x => new
                        {
                            x.x,
                            x.Evaded,
                            x.Customer,
                            x.Order,
                            x.ProductionOrderRow,
                            x.CertificationId,
                            x.DeclarationId,
                            QualityId = (x.BomDetail != null) ? x.BomDetail.ProductionQualityId : x.ProductSheetDetail.QualityId,
                            SheetWidth = (x.BomDetail != null) ? x.BomDetail.SheetWidth : x.ProductSheetDetail.SheetWidth,
                            SheetLength = (x.BomDetail != null) ? x.BomDetail.SheetLength : x.ProductSheetDetail.SheetLength,
                        }).ToListAsync(_currentCancellationToken);
                    // Throws when the receipt's own order row is missing from the result, for
                    // example when it is deleted or not a corrugated sheet; the caller's catch
                    // absorbs this.
                    var currentRow = result.Where(x => x.x.Id == purchaseOrderRow.Id).First();

                    // Filtering happens in memory: rows must match the receipt's order row on
                    // quality, sheet size, certification, declaration, Description2, plant and
                    // delivery date, and must be open. The receipt's own row passes too unless it
                    // is closed.
                    var loadedRows = result
                        .Where(x => x.QualityId == currentRow.QualityId)
                        .Where(x => x.SheetLength == currentRow.SheetLength)
                        .Where(x => x.SheetWidth == currentRow.SheetWidth)
                        .Where(x => x.CertificationId == currentRow.CertificationId)
                        .Where(x => x.DeclarationId == currentRow.DeclarationId)
                        .Where(x => x.x.Description2 == currentRow.x.Description2)
                        .Where(x => x.x.PlantId == currentRow.x.PlantId)
                        .Where(x => x.x.DeliveryDate == currentRow.x.DeliveryDate)
                        .Where(x => !x.x.IsClosed)
                        .Select(x => new CorrugatedSheetRow(x.Customer, x.Order, x.ProductionOrderRow, x.x, x.Evaded, _notifyChanges))
                        .ToList();

                    return loadedRows;
                }
                else
                {
                    return new List<CorrugatedSheetRow>();
                }
            }
        }

        public bool CheckIfProductIsCorrugatedSheet(ErpDatabaseContainer dbContext, out Product product)
        {
            product = null;
            var productGroupProductTypesId = ProductGroupProductTypes.CorrugatedSheet;

            // Loads the product with its group and material eagerly and untracked; this query is
            // synchronous and ignores the cancellation token.
            var details = dbContext.Products.Where(x => x.Id == ProductTransactionRow.ProductId).Include(nameof(Product.ProductGroup) + "." + nameof(ProductGroup.Material)).AsNoTracking().FirstOrDefault();
            if (details != null && details.ProductGroup.Material.ProductTypeId == productGroupProductTypesId)
            {
                // The out value is set only on a match and stays null otherwise.
                product = details;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry point for callers: it refreshes the arrived-quantity binding, optionally reloads
        /// the rows, and opens the dialog only when there are at least two rows.
        /// </summary>
        public async Task OpenDistribution(bool shouldLoad = false)
        {
            if (ShouldMergeRows)
            {
                ArrivedQuantityChanged();
                if (shouldLoad)
                {
                    await LoadCorrugatedSheetRows();
                }
                if (CanOpenDistribution())
                {
                    OpenDistribution();
                }
            }
        }

        private void OpenDistribution()
        {
            var content = new CorrugatedSheetDistribution() { DataContext = this };
            var window = new Child(content);
            // Kept so that Distribute can close this same window later.
            Window = window;
            // OnDistributionClosing is attached as the closing handler, so every close attempt is
            // validated.
            WindowsManager.OpenWindowDialogNoDispose(window, "Assegna Cartone", OnDistributionClosing);
        }

        private async void OnDistributionClosing(object sender, CancelEventArgs e)
        {
            // Revalidates on each close attempt, including the one that Distribute triggers.
            Validate();
            if (HasErrors)
            {
                var window = sender as Child;
                // Set before the first await; in an async void handler, only changes made before
                // the await reach the closing window in time.
                e.Cancel = true;

                var message = string.Empty;
                // Errors holds the FluentValidation failures stored by Validate, joined one per
                // line here.
                foreach (ValidationFailure error in Errors)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        message += Environment.NewLine;
                    }
                    message += error.ErrorMessage;
                }

                var metroDialogSettings = new MetroDialogSettings() { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };
                var messageBoxResult = await DialogManager.ShowMessageAsync(window, "", message, MessageDialogStyle.Affirmative, metroDialogSettings);
            }
        }

        public bool CanDistribute()
        {
            // Each CanExecute query runs the validators and so refreshes Errors and Warnings as a
            // side effect.
            return Validate();
        }

        public void Distribute()
        {
            // Closing goes through OnDistributionClosing, which can still block it.
            Window.Close();
        }

        /// <summary>
        /// The validators are created on first use unless the caller supplied them.
        /// </summary>
        public bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CorrugatedSheetDistributionValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new CorrugatedSheetDistributionWarningValidator();
            }
            var validationResult = Validator.Validate(this);
            var warningValidationResult = WarningValidator.Validate(this);
            Errors = validationResult.Errors;
            Warnings = warningValidationResult.Errors;
            // Only the error validator decides the result; warnings are stored for display but
            // never block.
            return validationResult.IsValid;
        }

        /// <summary>
        /// Builds one new transaction row per distribution row with a positive quantity. Each new
        /// row joins the same transaction and takes the category, measure units and unit values of
        /// the original row, but gets its own purchase order row, UDC number, quantity and closed
        /// flag. The original row is left unchanged, and any row whose Save returns null is left
        /// out of the result.
        /// </summary>
        public List<ProductTransactionRow> SaveMany(ErpDatabaseContainer dbContext)
        {
            var productTransactionRows = new List<ProductTransactionRow>();
            foreach (var distributedRow in CorrugatedSheetRows)
            {
                if (distributedRow.Quantity > decimal.Zero)
                {
                    var currentRow = new ProductTransactionRow()
                    {
                        ProductTransaction = ProductTransactionRow.ProductTransaction,
                        ProductTransactionId = ProductTransactionRow.ProductTransactionId,
                    };

                    // The model is disposed once Save returns, so only the returned entity is
                    // kept.
                    using (var dynaRow = new DynaInboundProductTransactionRowModel(currentRow))
                    {
                        dynaRow.PurchaseOrderRowId = distributedRow.PurchaseOrderRow.Id;
                        dynaRow.Entity.IsClosed = distributedRow.IsClosed;
                        dynaRow.ProductCategoryId = ProductTransactionRow.ProductCategoryId;
                        dynaRow.MainMeasureUnitId = ProductTransactionRow.MainMeasureUnitId;
                        dynaRow.AlternativeMeasureUnitId = ProductTransactionRow.AlternativeMeasureUnitId;
                        dynaRow.InvoiceMeasureUnitId = ProductTransactionRow.InvoiceMeasureUnitId;
                        dynaRow.Entity.UdcNumber = distributedRow.UdcNumber;
                        dynaRow.MainQuantity = distributedRow.Quantity;
                        dynaRow.ValuePerUnit = ProductTransactionRow.ValuePerUnit;
                        dynaRow.Entity.InvoiceValuePerUnit = ProductTransactionRow.InvoiceValuePerUnit;

                        var productTransactionRow = dynaRow.Save(dbContext);
                        if (productTransactionRow != null)
                        {
                            productTransactionRows.Add(productTransactionRow);
                        }
                    }
                }
            }
            return productTransactionRows;
        }
    }
}
