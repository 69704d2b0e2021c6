/*
 * View model for adding an outbound product transaction, working on `Model.Entity` and the shared
 * `DbContext`. It builds a text recap of saved rows, and lazily creates row lists that split the
 * same row collection into ordinary rows and pallet-movement rows, plus a pallet-movements list.
 * When a row window or the pallet list changes data, the callbacks passed to those lists rebuild
 * or reload state. They then refresh the two permission flags, which are set asynchronously
 * without being awaited. Static helpers send the transaction by email to a customer's webord
 * addresses after a confirmation.
 */
#nullable enable
using DynaConnect;
using DynaConnect.OutboundProductTransaction;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;

public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
{
    #region Properties

    /// <summary>
    /// Rebuilt on every read from a new database context, using rows already stored for
    /// `Model.Entity.Id` rather than the in-memory rows. Any exception, for example a row whose
    /// product or unit is not found, returns the fixed fallback message instead.
    /// </summary>
    public string RowsRecap
    {
        get
        {
            try
            {
                var total = 0m;
                string text;
                // Header discounts are shown rounded to 2 decimals, with null discounts shown as
                // 0.
                text = string.Format("Sconto Testata: {0}% + {1}%\n\n", Math.Round(Model.Entity.Discount1.GetValueOrDefault(), 2), Math.Round(Model.Entity.Discount2.GetValueOrDefault(), 2));
                using var erpDataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                // Deleted rows are skipped, and each row is loaded together with its parent
                // transaction.
                var rows = erpDataContext.ProductTransactionRows.Include(nameof(ProductTransactionRow.ProductTransaction)).Where(x => x.ProductTransactionId == Model.Entity.Id && !x.IsDeleted).ToList();
                foreach (var row in rows)
                {
                    // The row model supplies the Conai, VAT and net amounts printed below and
                    // summed into the total.
                    var rowViewModel = new DynaOutboundProductTransactionRowModel(row);
                    Product product;
                    // Product and unit are read with one untracked query each per row.
                    product = erpDataContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == row.ProductId).AsNoTracking().FirstOrDefault();
                    MeasureUnit mu;
                    mu = erpDataContext.MeasureUnits.Where(x => x.Id == row.InvoiceMeasureUnitId).AsNoTracking().FirstOrDefault();

                    // The gross amount rounds quantity to the group's `DecimalsNumber` and price
                    // to its `PriceDecimalsNumber` before multiplying, then rounds to 2. For
                    // example, 2.346 at 2 decimals gives 2.35, 1.2346 at 3 decimals gives 1.235,
                    // and the product 2.90225 shows as 2.90.
                    text += $"Riga {row.RowNumber} - {product.ProductGroup.Description ?? "" } {product.Code ?? "" } - {mu.Code ?? "" } {Math.Round(row.InvoiceQuantity.GetValueOrDefault(),product.ProductGroup.DecimalsNumber )} : Prezzo: {Math.Round(row.InvoiceValuePerUnit.GetValueOrDefault(), product.ProductGroup.PriceDecimalsNumber)} " +
                            $"- Importo: {Math.Round(Math.Round(row.InvoiceQuantity.GetValueOrDefault(), product.ProductGroup.DecimalsNumber) * Math.Round(row.InvoiceValuePerUnit.GetValueOrDefault(), product.ProductGroup.PriceDecimalsNumber), 2)} " +
                            $"- Sconti: {Math.Round(row.Discount1.GetValueOrDefault(), 2)}% + {Math.Round(row.Discount2.GetValueOrDefault(), 2)}%" +
                            $" - Conai: {Math.Round(rowViewModel.ConaiAmount, 2)}" +
                            $" - IVA: {Math.Round(rowViewModel.TheoricalVatAmount, 2)}" +
                            $" - Importo Netto: {Math.Round(rowViewModel.InvoiceAmount, 2)}\n";

                    // The total adds the unrounded net amounts; it is rounded only once when
                    // printed.
                    total += rowViewModel.InvoiceAmount;
                }


                text += $"\nTotale: {Math.Round(total, 2)}\n";

                return text;
            }
            catch (Exception)
            {
                return "Impossibile calcolare il riepilogo righe";
            }

        }


    }

    #endregion

    #region Inner Models

    /// <summary>
    /// Created once and cached. It shares the entity's row collection and `DbContext`, and shows
    /// only non-deleted rows that are not pallet movements. `OnRowWindowClose` is called back when
    /// a row window closes.
    /// </summary>
    public DynaOutboundProductTransactionRowsInnerEditableListViewModel OutboundProductTransactionRowsInnerEditableListViewModel
    {
        get
        {
            if (_outboundProductTransactionRowsInnerEditableListViewModel == null)
            {
                _outboundProductTransactionRowsInnerEditableListViewModel =
                    new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose);
                _outboundProductTransactionRowsInnerEditableListViewModel.Predicate = x => !x.IsPalletMovement && !x.IsDeleted;
            }
            return _outboundProductTransactionRowsInnerEditableListViewModel;
        }
    }

    /// <summary>
    /// Same row collection with the opposite filter, flagged as pallet-movement list;
    /// `UpdateInnerPallet` discards the cache so the next read builds a fresh one.
    /// </summary>
    public DynaOutboundProductTransactionRowsInnerEditableListViewModel PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel
    {
        get
        {
            if (_palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel == null)
            {
                _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel =
                    new DynaOutboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose);
                _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.Predicate = x => x.IsPalletMovement && !x.IsDeleted;
                _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel.IsPalletMovement = true;
            }
            return _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel;
        }
    }

    //Returns All rows and the Row Totals of the Pallet movements
    public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecapPalletMovements
    {
        get
        {
            // A new collection is built on each read, keeping pallet-movement rows and
            // pallet-movement total rows.
            return new ObservableCollection<DynaOutboundProductTransactionRowModel>(DynaOutboundProductTransactionRowRecap.Where(x => x.IsPalletMovement || x.IsPalletMovementTotal));
        }
    }

    //Returns All rows inserted and the Total
    public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecapNoPalletMovements
    {
        get
        {
            // Complement of the pallet recap: keeps rows that are neither pallet movements nor
            // pallet-movement totals.
            return new ObservableCollection<DynaOutboundProductTransactionRowModel>(DynaOutboundProductTransactionRowRecap.Where(x => !x.IsPalletMovement && !x.IsPalletMovementTotal));
        }
    }

    /// <summary>
    /// `UpdateInnerPallet` is passed as callback, so changes made in this list rebuild the
    /// pallet-row list and refresh the core-information flag.
    /// </summary>
    public PalletMovementsInnerEditableListViewModel PalletMovementsInnerEditableListViewModel
    {
        get
        {
            if (_palletMovementsInnerEditableListViewModel == null)
            {
                _palletMovementsInnerEditableListViewModel =
                    new PalletMovementsInnerEditableListViewModel(Model.Entity.PalletMovements, DbContext, UpdateInnerPallet, Model.Entity);
            }
            return _palletMovementsInnerEditableListViewModel;
        }
    }
    #endregion

    #region Overrides

    public override void OnAfterWindowLoaded()
    {
        base.OnAfterWindowLoaded();
        // Reading the property here creates the pallet list if it does not exist yet, then gives
        // it the window set up by the base load.
        PalletMovementsInnerEditableListViewModel.Window = Window;
    }

    #endregion

    #region UpdatePallets

    public void UpdateInnerPallet()
    {
        // Clearing the field makes the next property read build a new list over the current rows;
        // the notification prompts bindings to read it again.
        _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel = null;
        NotifyPropertyChanged(nameof(PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel));
        RefreshCanAlterCoreInformations();
    }

    #endregion

    #region Core

    public bool CanAlterCoreInformations
    {
        get
        {
            return _canAlterCoreInformations;
        }
        set
        {
            _canAlterCoreInformations = value;
            NotifyPropertyChanged(nameof(CanAlterCoreInformations));
        }
    }

    /// <summary>
    /// `async void`: the flag is assigned whenever the helper completes, and callers continue
    /// without waiting. The result depends only on the entity's Id and `DocumentDate`.
    /// </summary>
    public async void RefreshCanAlterCoreInformations()
    {
        CanAlterCoreInformations = await ProductTransactionHelpers.CanAlterCoreInformations(Model.Entity.Id, Model.Entity.DocumentDate);
    }
    #endregion

    #region DepositInformationsAdvancedProcedure

    public bool CanAlterPaymentMethodAndDiscounts
    {
        get
        {
            return _canAlterPaymentMethodAndDiscounts;
        }
        set
        {
            _canAlterPaymentMethodAndDiscounts = value;
            NotifyPropertyChanged(nameof(CanAlterPaymentMethodAndDiscounts));
        }
    }

    /// <summary>
    /// Checks run in order and the first match sets true: the setting is off, the transaction type
    /// is an advance invoice, or there are no non-deleted rows. Only after these does it query row
    /// links.
    /// </summary>
    public async void RefreshCanAlterPaymentMethodAndDiscounts()
    {
        var isDepositInformationAdvancedActive = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
        if (!isDepositInformationAdvancedActive)
        {
            CanAlterPaymentMethodAndDiscounts = true;
            return;
        }

        if (Model.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
        {
            CanAlterPaymentMethodAndDiscounts = true;
            return;
        }

        if (!Model.Entity.ProductTransactionRows.Any(x => !x.IsDeleted))
        {
            CanAlterPaymentMethodAndDiscounts = true;
            return;
        }
        // Row ids come from the in-memory, non-deleted rows of the entity.
        var rowIds = Model.Entity.ProductTransactionRows.Where(x => !x.IsDeleted).Select(x => x.Id).ToList();

        var linkTypes = new List<LinkType>()
        {
            LinkType.FullAdvanceInvoice,
            LinkType.PartialAdvanceInvoice,
            LinkType.PartialAdvanceInvoiceWithDecreaseRefund
        };
        using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
        // A link blocks editing when it is not deleted, has one of the three advance-invoice
        // types, and this transaction's row is on either side of it.
        var blockReferences = await dbContext.ProductTransactionRowLinks.AnyAsync(x => !x.IsDeleted &&
                                                                           linkTypes.Contains(x.LinkType) &&
                                                                           (rowIds.Contains(x.ProductTransactionRowId) ||
                                                                           rowIds.Contains(x.LinkedProductTransactionRowId)));
        // Editing is allowed only when the link query finds no links; every earlier branch returns true
        // before the database is opened.
        CanAlterPaymentMethodAndDiscounts = !blockReferences;
    }
    #endregion

    #region SeriesCheck
    public int? SeriesId
    {
        get { return Model.Entity.SeriesId; }
        // The value is written straight to the entity. The compatibility check after it can only
        // show an error notification; it never rejects or reverts the value.
        set
        {
            Model.Entity.SeriesId = value;
            NotifyPropertyChanged(nameof(SeriesId));
            _checkSeriesCompatibility();
        }
    }
    #endregion

    /// <summary>
    /// Read from application settings on every access.
    /// </summary>
    public bool CanSetTripCostFromOutbound
    { get { return AppSettings.GetValue<bool>("ManufacturingInformations.CanSetTripCostFromOutbound"); } }

    #region Constructors

    /// <summary>
    /// Both flags start true and change only when their refresh methods run.
    /// </summary>
    public DynaOutboundProductTransactionAddViewModel(IEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction> editableListViewModel,
        DynaOutboundProductTransactionModel entityModel)
        : base(editableListViewModel, entityModel)
    {
        _canAlterCoreInformations = true;
        _canAlterPaymentMethodAndDiscounts = true;

        if (CustomizedCode.IsZaldaren())
        {
            // For each non-deleted additional field definition of this table, by index, fetches or
            // creates the matching field on the model.
            for (int i = 0; i < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); i++)
                AdditionalFieldsViewModel<ProductTransaction, DynaOutboundProductTransactionModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, i, Model);
        }
        // Picker dates are loaded here and again after each row window closes.
        DynaOutboundProductTransactionEditViewModel.LoadPickerDates(Model, DbContext);
    }
    #endregion

    #region Events

    /// <summary>
    /// On each validation tick, the trip and pallet commands re-evaluate whether they can execute,
    /// so their enabled state follows the current data.
    /// </summary>
    public override Task OnValidationTickElapsed()
    {
        PrintTripDocumentCommand.RaiseCanExecuteChanged();
        OpenPalletMovementsCommand.RaiseCanExecuteChanged();
        BuildTripCommand.RaiseCanExecuteChanged();
        CloseTripCommand.RaiseCanExecuteChanged();
        return base.OnValidationTickElapsed();
    }

    #endregion

    #region Methods

    private void _checkSeriesCompatibility()
    {
        // The check needs both a series and a customer; if either is null nothing happens.
        if (SeriesId != null)
        {
            if (CustomerId != null)
            {
                if (SeriesHelpers.IsSeriesCompatible(DbContext, SeriesId.Value, CustomerId.Value) == false)
                    NotificationAlertManager.Send("", Resources.Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text, NotificationType.Error);
            }
        }
    }

    public void OnRowWindowClose()
    {
        // EF `Reload` overwrites the entity's values with those in the database, so changes saved
        // from the row window appear here and unsaved header edits are replaced.
        DbContext.Entry(Model.Entity).Reload();
        if (!CustomerDestinationId.IsNullOrZero())
        {
            // The destination picker is re-synced only for a non-null, non-zero destination id.
            CustomersDestinationsSearchListViewModel.SetSelectedModel(CustomerDestinationId.GetValueOrDefault());
        }

        NotifyPropertyChanged(nameof(CanEditSalesAgent));
        NotifyPropertyChanged(nameof(SeriesId));

        // Neither refresh is awaited, so the flags may update after this method returns; picker
        // dates, by contrast, are loaded synchronously through `RunSync`.
        RefreshCanAlterCoreInformations();
        RefreshCanAlterPaymentMethodAndDiscounts();
        AsyncHelpers.RunSync(() => DynaOutboundProductTransactionEditViewModel.LoadPickerDates(Model, DbContext));
    }

    private static bool _sendWebordMail(ErpDatabaseContainer dbContext, int productTransactionId, int customerId)
    {
        // Recipients are the customer's address-book entries of webord type with email type. On
        // failure a snackbar message is queued and false is returned; `SendWebord` does not use
        // the result.
        if (!DynaDdtOutput.SendEmail(productTransactionId, EmailModel.QueryAddressBooks(x => x.AddressBook.CustomerId == customerId, AddressBookModel.CustomerWebordTypeId, AddressBookModel.EmailTypeId, dbContext)))
        {
            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label"));
            return false;
        }
        return true;
    }

    public static void SendWebord(ErpDatabaseContainer dbContext, List<ProductTransaction>? productTransactions = null, int? productTransactionId = null, int? customerId = null, bool isAutoSaving = false)
    {
        // The confirmation box is shown in every case; when `isAutoSaving` is true its answer is
        // replaced with Yes.
        var result = MessageBox.Show(App.Resources.GetByKey("Webord.SendToWebord.Label"), "", MessageBoxButton.YesNo);
        if (isAutoSaving)
            result = MessageBoxResult.Yes;

        if (result != MessageBoxResult.Yes)
        {
            return;
        }

        // With a non-empty list, one mail is sent per transaction using its own `CustomerId`.
        // Otherwise both `productTransactionId` and `customerId` must be non-null, or `.Value`
        // throws `InvalidOperationException`.
        if (productTransactions != null && productTransactions.Any())
        {
            foreach (var productTransaction in productTransactions)
                _sendWebordMail(dbContext, productTransaction.Id, productTransaction.CustomerId.Value);
        }
        else
            _sendWebordMail(dbContext, productTransactionId!.Value, customerId!.Value);
        
    }

    public static bool CanSendWebord(int? customerId)
    {
        // Returns true only when webord is enabled in settings and the customer id is non-null and
        // non-zero. The customer must also have a non-deleted address book holding a non-deleted
        // detail of the webord address type.
        if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled") && !customerId.IsNullOrZero())
        {
            using var erpDataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            var customer = erpDataContext.Customers.Include(nameof(Customer.AddressBooks)).Include("AddressBooks.AddressBookDetails").Where(x => x.Id == customerId).AsNoTracking().FirstOrDefault();
            if (customer is not null)
            {
                if (customer.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Where(x => !x.IsDeleted).Any(x => x.AddressTypeId == AddressBookModel.CustomerWebordTypeId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    public override bool CanUserSave
    {
        get
        {
            // For the Zaldaren customization the user cannot save from this view model; otherwise
            // saving is allowed.
            if (CustomizedCode.IsZaldaren())
                return false;
            return true;
        }
    }
}
