/*
 * Wraps one inbound product transaction (a goods receipt) and its rows, pallets and pallet
 * movements for editing, printing and export. Most lookup properties run a fresh query on every
 * read through a short-lived context. The row list, pallet movements, parsed subjects, balances
 * and transaction type are cached in private fields until they are cleared or reset. Setters for
 * supplier, customer, currency, carrier, trip and deposit copy defaults from related records into
 * the entity and raise change notifications. Save numbers the document, advances its state,
 * persists it, builds pallet movements and syncs interfaces. Delete soft-deletes the whole tree
 * and sends reused pallets back to their earlier step.
 */
using ERP.Core.Components.ProductsValues;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity is the ProductTransaction held by BaseModel. The properties below read it directly or
    /// query related tables by its foreign-key ids.
    /// </summary>
    public class DynaInboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache behind LinkedProductTransaction. It stays null while no linked record is found, so
        /// a missing link is queried again on every read.
        /// </summary>
        private ProductTransaction _linkedProductTransaction;
        /// <summary>
        /// Backing field for CanChangeIssueDate. It starts false and is changed only through the
        /// property setter.
        /// </summary>
        private bool _canChangeIssueDate = false;
        /// <summary>
        /// Lower and upper bounds for the issue date, filled only by SetIssueDateRange. Until that
        /// call both hold default(DateTime). IssueMinDate then falls back to DocumentDate, and
        /// IssueDateDatePart accepts no date because the upper bound is DateTime.MinValue.
        /// </summary>
        private DateTime _issueMinDate;
        private DateTime _issueMaxDate;
        /// <summary>
        /// Snapshot of the document's live rows, built on first read and dropped only by
        /// ClearDynaInboundProductTransactionRowModels.
        /// </summary>
        private List<DynaInboundProductTransactionRowModel> _dynaInboundProductTransactionRowModels;
        /// <summary>
        /// Caches for pallet data. Only _parsedSubjects can be replaced, through the ParsedSubjects
        /// setter. The others keep their first computed value for the life of the model.
        /// </summary>
        private List<SubjectModel> _parsedSubjects;
        private List<PalletMovementModel> _palletMovementModels;
        private List<PalletMovementModel> _parsedModelsList;
        private List<PalletMovementModel> _supplierPalletMovements;
        private List<PalletMovementModel> _customerPalletMovements;
        /// <summary>
        /// Holds the transaction type model. It is declared as a property even though it has a
        /// field-style name. RefreshTransactionTypeModel sets it to null so that the next read
        /// rebuilds it.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel { get; set; }

        /// <summary>
        /// A new list is built on every access, so a caller may change it without affecting others.
        /// The dotted entries are Entity Framework include paths that load nested navigations. For
        /// example, Deposit.City.Province loads the deposit, its city and that city's province.
        /// ExportRecap passes this list when it loads the document.
        /// </summary>
        public new static List<string> DefaultIncludes =>
            new List<string>
            {
                nameof(TransactionType),
                nameof(Customer),
                nameof(Deposit),
                $"{nameof(Deposit)}.{nameof(City)}",
                $"{nameof(Deposit)}.{nameof(City)}.{nameof(Province)}",
                nameof(Supplier),
                nameof(Machine),
                nameof(PaymentMethod),
                nameof(CarriageType),
                nameof(TransportType),
                nameof(ProductTransaction.StateIdComboBoxItem),
                nameof(Currency),
                nameof(HolderDeposit),
                nameof(Carrier),
                $"{nameof(Carrier)}.{nameof(Supplier)}",
                $"{nameof(Carrier)}.{nameof(Supplier)}.{nameof(City)}",
                nameof(ProductTransaction.InvoiceCustomer),
                nameof(ProductTransaction.SubCarrier),
                nameof(ProductTransaction.SalesAgent),
                nameof(ProductTransaction.Deadline),
                nameof(Destination),
                $"{nameof(Destination)}.{nameof(City)}",
                $"{nameof(Destination)}.{nameof(City)}.{nameof(Province)}",
                nameof(ProductTransaction.ProductTransactionRows),
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.ProductTransactionRows)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.Pallet)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.ProductTransactionRow)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.PurchaseOrderRow)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.Product)}",
                $"{nameof(ProductTransaction.PalletMovements)}",
                nameof(Plant),
                nameof(ProductTransaction.ProductTransactionContainers)
            };

        #region Properties

        // In caso di BaseTable "Supplier" e se il fornitore non ha stabilimento di default o non ne ha, allora il plant è null
        public Plant Plant
        {
            // The only lookup without an IsDeleted filter. It loads the city up through province,
            // region and country, so the whole address can be read after the context is disposed.
            get
            {
                // Null and 0 both mean that no plant is set, and no query runs.
                if (Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return
                        dbContext.Plants.Where(x => x.Id == Entity.PlantId)
                            .Include(x => x.City.Province.Region.Country)
                            .FirstOrDefault();
                }
            }
        }

        public Appearance Appearance
        {
            get
            {
                // Each read opens a context and queries again. A deleted appearance gives null,
                // the same as an empty id.
                if (Entity.AppearanceId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Appearances.Where(x => x.Id == Entity.AppearanceId && !x.IsDeleted).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public Deposit Deposit
        {
            get
            {
                // DepositId is a plain int on the entity, so it is cast to int? to use
                // IsNullOrZero. Here 0 means no deposit.
                if (((int?)Entity.DepositId).IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // City.Province is included so that callers such as HolderLocationAsync can
                    // build the postal line without another query.
                    return dbContext.Deposits.Include("City.Province").Where(x => x.Id == Entity.DepositId && !x.IsDeleted)
                        .AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Deposit HolderDeposit
        {
            get
            {
                // HolderDepositId is separate from DepositId. The SupplierId setter fills it for
                // subcontractor load and unload types.
                if (Entity.HolderDepositId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId && !x.IsDeleted).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public Machine Machine
        {
            get
            {
                if (Entity.MachineId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A deleted machine reads as null, so callers that read Description without a
                    // null check fail for a deleted machine.
                    return dbContext.Machines.Where(x => x.Id == Entity.MachineId && !x.IsDeleted).AsNoTracking()
                        .FirstOrDefault();
                }
            }
        }

        public Destination Destination
        {
            get
            {
                // DestinationId is filled by the CustomerId setter from the customer's default or
                // only destination.
                if (Entity.DestinationId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return
                        dbContext.Destinations.Include("City.Province")
                            .Where(x => x.Id == Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Customer Customer
        {
            get
            {
                if (Entity.CustomerId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // No tracking, and the city and province come with it. Every access of this
                    // property in an expression is a separate query.
                    return
                        dbContext.Customers.Include("City.Province").Where(x => x.Id == Entity.CustomerId && !x.IsDeleted)
                            .AsNoTracking()
                            .FirstOrDefault();
                }
            }
        }

        public Supplier Supplier
        {
            get
            {
                if (Entity.SupplierId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return
                        dbContext.Suppliers.Include("City.Province").Where(x => x.Id == Entity.SupplierId && !x.IsDeleted)
                            .AsNoTracking().FirstOrDefault();
                }
            }
        }

        public ComboBoxItem State
        {
            get
            {
                // Reads the state as a combo-box item. The Is... state flags below compare ids
                // only and need no query.
                if (Entity.StateId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ComboBoxItems.Where(x => x.Id == Entity.StateId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public TransportType TransportType
        {
            get
            {
                if (Entity.TransportTypeId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.TransportTypes.Where(x => x.Id == Entity.TransportTypeId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public CarriageType CarriageType
        {
            get
            {
                if (Entity.CarriageTypeId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.CarriageTypes.Where(x => x.Id == Entity.CarriageTypeId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public PaymentMethod PaymentMethod
        {
            get
            {
                if (Entity.PaymentMethodId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.PaymentMethods.Where(x => x.Id == Entity.PaymentMethodId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Currency Currency
        {
            get
            {
                // Without a currency, the default currency is returned instead of null.
                if (Entity.CurrencyId.IsNullOrZero())
                {
                    return CurrencyModel.GetDefaultCurrency();
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Unlike most lookups, this one has no IsDeleted filter. An id with no
                    // matching row returns null, not the default currency.
                    return dbContext.Currencies.Where(x => x.Id == Entity.CurrencyId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public ProductTransaction LinkedProductTransaction
        {
            get
            {
                // Cached after the first read. A changed LinkedProductTransactionId is not picked
                // up.
                if (_linkedProductTransaction == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The linked transaction carries its Supplier. The context is disposed
                        // right after, so other navigations on the cached instance are not loaded.
                        _linkedProductTransaction = dbContext.ProductTransactions.Where(x => x.Id == Entity.LinkedProductTransactionId)
                            .Include(nameof(Supplier)).FirstOrDefault();
                    }
                }
                return _linkedProductTransaction;
            }
        }

        #region States

        /// <summary>
        /// Each state id is read from application settings on every access, by its configuration
        /// key. The IsStateId flags below compare against these values.
        /// </summary>
        public static int EditingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");

        public static int PrintedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

        public static int SentForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:SentForAccounting");

        public static int WaitingForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting");

        public static int AccountedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted");

        #endregion

        #region StateIdProperties

        /// <summary>
        /// GetValueOrDefault turns a null StateId into 0, so a document with no state matches none
        /// of the flags unless a setting is 0.
        /// </summary>
        public bool IsStateIdEditing => Entity.StateId.GetValueOrDefault() == EditingStateId;

        public bool IsStateIdPrinted => Entity.StateId.GetValueOrDefault() == PrintedStateId;

        public bool IsStateIdSentForAccounting => Entity.StateId.GetValueOrDefault() == SentForAccountingStateId;

        public bool IsStateIdWaitingForAccounting => Entity.StateId.GetValueOrDefault() == WaitingForAccountingStateId;

        public bool IsStateIdAccounted => Entity.StateId.GetValueOrDefault() == AccountedStateId;

        #endregion

        #region Open

        /// <summary>
        /// Returns false only when the document is locked by the current user. Otherwise the
        /// document opens, possibly as view-only, and the reasons list is filled.
        /// </summary>
        public static bool CanOpen(int id, out bool isView, out List<string> Reasons)
        {
            // One context serves both the lock check and the view-only check.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                isView = false;
                Reasons = new List<string>();
                string messageDocumentIsLockedByOtherUser;
                // This lock message out value is not used on this path. IsViewOnly reads the lock
                // again and uses its own message.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out messageDocumentIsLockedByOtherUser) == Domain.Helpers.LockHelpers.LockStates.LockedByCurrentUser)
                {
                    // The reason text is looked up by a resource key built from the enum name.
                    Reasons.Add(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DocumentBlockedByMe.ToString()).ToString());
                    return false;
                }
                else
                {
                    // Reasons is replaced by the list that IsViewOnly builds, so the caller
                    // receives every view-only reason together with isView.
                    isView = IsViewOnly(id, dbContext, out Reasons);
                    return true;
                }
            }
        }

        /// <summary>
        /// Gathers the reasons that make the document read-only: a blocked state, a blocked date,
        /// or a lock held by another user. Read-only is true when any reason exists. A missing or
        /// deleted id returns false with no reasons.
        /// </summary>
        public static bool IsViewOnly(int id, ErpDatabaseContainer dbContext, out List<string> Reasons)
        {
            // Deleted documents are not found here, which leads to the false, reasonless result at
            // the end.
            var productTransaction = dbContext.ProductTransactions
                .Include(nameof(ProductTransaction.ProductTransactionRows))
                .FirstOrDefault(x => !x.IsDeleted && x.Id == id);
            Reasons = new List<string>();
            if (productTransaction != null)
            {
                var tableId = dbContext.Tables.Where(x => x.EntityName == typeof(ProductTransaction).Name).First()
                    .Id;
                var isStateIdSentForAccountingViewOnly = false;
                // With this setting on, SentForAccounting is also read-only. Otherwise only
                // WaitingForAccounting and Accounted are.
                if (AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly"))
                {
                    isStateIdSentForAccountingViewOnly = productTransaction.StateId == SentForAccountingStateId || productTransaction.StateId == WaitingForAccountingStateId ||
                                                         productTransaction.StateId == AccountedStateId;
                }
                else
                {
                    isStateIdSentForAccountingViewOnly = productTransaction.StateId == WaitingForAccountingStateId || productTransaction.StateId == AccountedStateId;
                }
                if (isStateIdSentForAccountingViewOnly)
                {
                    // The message template receives the localized name of the state. The name is
                    // found through the combo-box item's resource key for the document's StateId.
                    Reasons.Add(string.Format(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.StateBlocked.ToString()).ToString(),
                        App.Resources.GetByKey(dbContext.ComboBoxItems.Where(x => x.Id == productTransaction.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())));
                }
                // When IssueDate is null, the block check uses DocumentDate.
                var isDocumentDateBlocked = ProductsValues.IsDateBlocked(productTransaction.IssueDate ?? productTransaction.DocumentDate);
                if (isDocumentDateBlocked)
                {
                    Reasons.Add(App.Resources.GetByKey("AlertNotification.ViewReasons." + ProductTransactionHelpers.ViewReasons.DateBlocked.ToString()).ToString());
                }
                string messageDocumentIsLockedByOtherUser;
                // Only a lock held by another user makes the document read-only here. A lock by
                // the current user is handled earlier, in CanOpen.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out messageDocumentIsLockedByOtherUser) ==
                    Domain.Helpers.LockHelpers.LockStates.LockedByOtherUser)
                {
                    // The lock message from IsLocked is inserted into the localized template, so
                    // the reason can show the lock holder's details.
                    Reasons.Add(string.Format(
                        App.Resources.GetByKey("AlertNotification.ViewReasons." +
                                               ProductTransactionHelpers.ViewReasons.DocumentBlocked.ToString())
                        , messageDocumentIsLockedByOtherUser));
                }
                // Any single reason is enough. For example, an Accounted document with an open
                // date still returns true with one reason.
                return Reasons.Any();
            }
            return false;
        }
        /// <summary>
        /// Convenience overload with its own context. It drops the reasons and returns only the
        /// read-only flag.
        /// </summary>
        public static bool IsViewOnly(int id)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return IsViewOnly(id, dbContext, out List<string> Reasons);
            }
        }

        #endregion Open

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Cached. Call RefreshTransactionTypeModel after the transaction type changes.
                if (_transactionTypeModel == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The model is built from the current TransactionTypeId with a context
                        // that is disposed right after. Whatever the model needs must be loaded in
                        // its constructor.
                        _transactionTypeModel = new DynaTransactionTypeModel(Entity.TransactionTypeId, dbContext);
                    }
                }
                return _transactionTypeModel;
            }
        }

        /// <summary>
        /// Call this after changing the transaction type. Otherwise the account-type checks in the
        /// Holder properties and in the SupplierId setter keep using the old type.
        /// </summary>
        public void RefreshTransactionTypeModel()
        {
            _transactionTypeModel = null;
            // The notification makes bound views read the property again, which rebuilds the model
            // lazily.
            NotifyPropertyChanged(nameof(TransactionTypeModel));
        }

        public List<ProductTransactionRowModel> ChangedProductTransactionRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    
                }
                return new List<ProductTransactionRowModel>();
            }
        }

        /// <summary>
        /// Checks the database, not the in-memory collection, so rows of a document that has not
        /// been saved yet are not counted.
        /// </summary>
        public bool HasRows
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows.Any(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted);
                }
            }
        }

        /// <summary>
        /// Every call checks the database for the current user's permission.
        /// </summary>
        public bool CanChangeSeriesInEdit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Without a session the user id is 0, which normally matches no secure-field
                    // row, so the answer is false.
                    var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                    // Permission is granted only by a live row for the user, named
                    // CanChangeSeriesInEdit, that is both visible and not read-only.
                    return dbContext.UserSecureFields.Where(x => x.UserId == userId).Where(x => x.IsVisible)
                        .Where(x => !x.IsReadOnly).Where(x => !x.IsDeleted)
                        .Where(x => x.SecureField.Name.Equals("CanChangeSeriesInEdit")).Any();
                }
            }
        }

        public bool IsDocumentLocked
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Any live lock on this record counts, whoever holds it. Table comes from the
                    // base model and gives the table id used in the lock rows.
                    return dbContext.Locks.Any(x => x.TableId == Table.Id && x.TableRecordId == Entity.Id && !x.IsDeleted);
                }
            }
        }

        public bool IsSuspended
        {
            get
            {
                // New documents are checked in memory, because their rows are not in the database
                // yet.
                if (Entity.IsNew)
                {
                    // A new document with no live rows is not suspended. Otherwise one suspended
                    // live row is enough.
                    if (!Entity.ProductTransactionRows.Any(x => !x.IsDeleted)) return false;
                    return Entity.ProductTransactionRows.Any(x => !x.IsDeleted && x.IsSuspended);
                }
                // For saved documents the database decides, and HasRows ends the empty case before
                // the second query.
                if (!HasRows) return false;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows.Any(x => x.ProductTransactionId == Entity.Id && x.IsSuspended && !x.IsDeleted);
                }
            }
        }

        /// <summary>
        /// Setting the full value also notifies the date-part and time-part views, because both
        /// show this same value.
        /// </summary>
        public DateTime? TransportDateTime
        {
            get
            {
                return Entity.TransportDateTime;
            }
            set
            {
                // Skipping equal values avoids loops of notifications between bound controls.
                if (Entity.TransportDateTime != value)
                {
                    Entity.TransportDateTime = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(TransportDateDatePart));
                    NotifyPropertyChanged(nameof(TransportDateTimePart));
                }
            }
        }

        public DateTime? TransportDateDatePart
        {
            get { return TransportDateTime; }
            set
            {
                // Clearing either part clears the whole transport date and time.
                if (value == null)
                {
                    TransportDateTime = null;
                    return;
                }
                // Keeps the current time of day and changes only the date. With no value yet, the
                // time is midnight.
                var year = value.Value.Year;
                var month = value.Value.Month;
                var day = value.Value.Day;
                var hour = TransportDateTime?.Hour ?? 0;
                var minute = TransportDateTime?.Minute ?? 0;
                var second = TransportDateTime?.Second ?? 0;
                // For example, a current value of 1 March 10:30:15 with 5 April picked gives 5
                // April 10:30:15. The time part of the incoming value is ignored.
                TransportDateTime = new DateTime(year, month, day, hour, minute, second);
            }
        }

        public DateTime? TransportDateTimePart
        {
            get { return TransportDateTime; }
            set
            {
                if (value == null)
                {
                    TransportDateTime = null;
                    return;
                }
                // Keeps the current date and changes only the time. With no value yet, today is
                // used.
                var year = TransportDateTime?.Year ?? DateTime.Now.Year;
                var month = TransportDateTime?.Month ?? DateTime.Now.Month;
                var day = TransportDateTime?.Day ?? DateTime.Now.Day;
                TransportDateTime = new DateTime(year, month, day, value.Value.Hour, value.Value.Minute, value.Value.Second);
            }
        }
        
        /// <summary>
        /// A UI flag with change notification. Nothing in this class reads it to enforce a rule.
        /// </summary>
        public bool CanChangeIssueDate
        {
            get { return _canChangeIssueDate; }
            set
            {
                _canChangeIssueDate = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime DocumentDate
        {
            get { return Entity.DocumentDate; }
            set
            {
                // A date later than the issue date, or later than today when the issue date is
                // null, is dropped without notice. Listeners are still notified so the UI reverts.
                if (value <= DocumentMaxDate)
                {
                    Entity.DocumentDate = value;
                }
                NotifyPropertyChanged();
                // IssueMinDate depends on the document date, so its binding is refreshed even when
                // the new value was rejected.
                NotifyPropertyChanged(nameof(IssueMinDate));
            }
        }

        /// <summary>
        /// For example, with an issue date of 10 May, a document date of 12 May is rejected. With
        /// no issue date, any date up to today is accepted.
        /// </summary>
        public DateTime DocumentMaxDate => Entity.IssueDate ?? DateTime.Today;

        /// <summary>
        /// The issue date cannot precede the document date or the configured minimum.
        /// </summary>
        public DateTime IssueMinDate => Entity.DocumentDate >= _issueMinDate ? Entity.DocumentDate : _issueMinDate;

        /// <summary>
        /// Equals DateTime.MinValue until SetIssueDateRange is called.
        /// </summary>
        public DateTime IssueMaxDate => _issueMaxDate;

        /// <summary>
        /// Sets the bounds without raising notifications and without checking that minDate is not
        /// after maxDate. Call it before the date-part or time-part setters are used.
        /// </summary>
        public void SetIssueDateRange(DateTime minDate, DateTime maxDate)
        {
            _issueMinDate = minDate;
            _issueMaxDate = maxDate;
        }

        public DateTime? IssueDate
        {
            get
            {
                return Entity.IssueDateTime;
            }
            set
            {
                // Comparing against IssueDateTime, the full value, means a change of time alone is
                // also written and notified.
                if (Entity.IssueDateTime != value)
                {
                    Entity.IssueDateTime = value;
                    // IssueDate keeps the date part of IssueDateTime so the two always stay in
                    // step.
                    Entity.IssueDate = Entity.IssueDateTime?.Date;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(IssueDateDatePart));
                    NotifyPropertyChanged(nameof(IssueDateTimePart));
                }
            }
        }

        public DateTime? IssueDateDatePart
        {
            get { return IssueDate; }
            set
            {
                // Clearing the date part clears both IssueDateTime and IssueDate through the
                // IssueDate setter.
                if (value == null)
                {
                    IssueDate = null;
                }
                else if (IssueMinDate <= value.GetValueOrDefault() && IssueMaxDate >= value.GetValueOrDefault())
                {
                    var year = value.Value.Year;
                    var month = value.Value.Month;
                    var day = value.Value.Day;
                    var hour = IssueDate?.Hour ?? 0;
                    var minute = IssueDate?.Minute ?? 0;
                    var second = IssueDate?.Second ?? 0;
                    // The existing time of day is kept. With no previous value, it is midnight.
                    IssueDate = new DateTime(year, month, day, hour, minute, second);
                }
                NotifyPropertyChanged(nameof(IssueDateDatePart));
                NotifyPropertyChanged(nameof(IssueDateTimePart));
                // DocumentMaxDate is the issue date, so the document-date picker must read its
                // limit again.
                NotifyPropertyChanged(nameof(DocumentMaxDate));
            }
        }

        public DateTime? IssueDateTimePart
        {
            get
            {
                // A time of exactly 00:00:00 is shown as empty, matching how null is stored below.
                if (Entity.IssueDateTime == null || (Entity.IssueDateTime != null && Entity.IssueDateTime.Value.Hour == 0 && Entity.IssueDateTime.Value.Minute == 0 &&
                                                     Entity.IssueDateTime.Value.Second == 0))
                {
                    return null;
                }
                return Entity.IssueDateTime;
            }
            set
            {
                if (value != null)
                {
                    // With a date already set, only the hour, minute and second change. For
                    // example, 3 May 00:00:00 with 09:15:00 becomes 3 May 09:15:00.
                    if (Entity.IssueDateTime != null)
                    {
                        IssueDate = new DateTime(Entity.IssueDateTime.Value.Year,
                            Entity.IssueDateTime.Value.Month,
                            Entity.IssueDateTime.Value.Day, value.Value.Hour,
                            value.Value.Minute, value.Value.Second);
                    }
                    else
                    {
                        // With no date set yet, the time is attached to the maximum issue date.
                        IssueDate = new DateTime(_issueMaxDate.Year, _issueMaxDate.Month, _issueMaxDate.Day,
                            value.Value.Hour,
                            value.Value.Minute, value.Value.Second);
                    }
                }
                else
                {
                    // Il valore è null lo pongo a 00.00.00 cosi in stampa appare vuoto
                    if (Entity.IssueDateTime != null)
                    {
                        // When the issue date is already empty, clearing the time does nothing.
                        IssueDate = new DateTime(Entity.IssueDateTime.Value.Year, Entity.IssueDateTime.Value.Month,
                            Entity.IssueDateTime.Value.Day, 0, 0, 0);
                    }
                }
                // Both part views are notified even when nothing changed, so a rejected edit is
                // redrawn.
                NotifyPropertyChanged(nameof(IssueDateTimePart));
                NotifyPropertyChanged(nameof(IssueDateDatePart));
            }
        }

        public List<DynaInboundProductTransactionRowModel> DynaInboundProductTransactionRowModels
        {
            get
            {
                if (_dynaInboundProductTransactionRowModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Live rows are loaded with no tracking and ordered by RowNumber. They
                        // carry the order, product, measure-unit and certification navigations
                        // that the row model and printing read.
                        _dynaInboundProductTransactionRowModels =
                            new List<DynaInboundProductTransactionRowModel>((
                                dbContext.ProductTransactionRows
                                    .Include("PurchaseOrderRow.PurchaseOrder")
                                    .Include("Delivery.SalesOrderRow.Order")
                                    .Include("ProductionOrderRow.Order.Customer")
                                    .Include("Product.ProductGroup")
                                    .Include("ProductCategory").Include("MainMeasureUnit")
                                    .Include("AlternativeMeasureUnit").Include("InvoiceMeasureUnit")
                                    .Include("ProductTransaction")
                                    .Include("Certification")
                                    .Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted)
                                    .AsNoTracking().OrderBy(x => x.RowNumber)
                                    .ToList()
                                    .Select(x => new DynaInboundProductTransactionRowModel(x))
                                ).ToList());
                    }
                }
                // The list is a snapshot. Rows saved or changed elsewhere appear only after
                // ClearDynaInboundProductTransactionRowModels and a new read.
                return _dynaInboundProductTransactionRowModels;
            }
        }

        /// <summary>
        /// Raises no notification. Bound views see fresh rows only when they read the property
        /// again.
        /// </summary>
        public void ClearDynaInboundProductTransactionRowModels()
        {
            _dynaInboundProductTransactionRowModels = null;
        }

        public int? ContainerId
        {
            get
            {
                // Only the first live container link is shown, even if several live links exist.
                return Entity.ProductTransactionContainers.Where(x => !x.IsDeleted).FirstOrDefault()?.ContainerId;
            }
            set
            {
                // Null or 0 soft-deletes every live container link. Otherwise the first live link
                // is updated, or a new one is added.
                if (!value.IsNullOrZero())
                {
                    if (Entity.ProductTransactionContainers.Where(x => !x.IsDeleted).Any())
                    {
                        Entity.ProductTransactionContainers.Where(x => !x.IsDeleted).First().ContainerId = value.Value;
                    }
                    else
                    {
                        // The new link is added to the entity's collection only, and it is stored
                        // when the document is saved.
                        Entity.ProductTransactionContainers.Add(new ProductTransactionContainer
                        {
                            ContainerId = value.Value
                        });
                    }
                }
                else
                {
                    // ToList is taken before the loop, so the filtered set does not change while
                    // flags are set.
                    Entity.ProductTransactionContainers.Where(x => !x.IsDeleted).ToList().ForEach(x => x.IsDeleted = true);
                }

                NotifyPropertyChanged();
            }
        }

        public int? SupplierId
        {
            get => Entity.SupplierId;
            set
            {
                // Choosing a supplier overwrites payment, deadline, carriage, transport, discounts
                // and currency. Discount1 is taken from the supplier's Discount2, and Discount2 is
                // cleared. The plant is the default plant, else the only live plant, else null.
                Entity.SupplierId = value;
                // Clearing the supplier clears only the id. The payment, plant, currency and other
                // copied values keep what they had.
                if (!Entity.SupplierId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var supplier = dbContext.Suppliers.Include(nameof(Supplier.SupplierPlants))
                            .Where(x => x.Id == Entity.SupplierId).AsNoTracking().First();
                        Entity.PaymentMethodId = supplier.PaymentMethodId;
                        Entity.DeadlineId = supplier.DeadlineId;
                        Entity.CarriageTypeId = supplier.CarriageTypeId;
                        Entity.TransportTypeId = supplier.TransportTypeId;
                        Entity.Discount1 = supplier.Discount2.GetValueOrDefault();
                        Entity.Discount2 = new Decimal();
                        // This goes through the CurrencyId property, not the entity field, so the
                        // exchange rate is also refreshed and the currency properties are
                        // notified.
                        CurrencyId = supplier.CurrencyId;
                        // For example, a supplier with two live plants and none of them default
                        // leaves PlantId null. One live plant with no default selects that plant.
                        if (supplier.SupplierPlants.Count(x => x.IsDefault && !x.IsDeleted) >= 1)
                        {
                            Entity.PlantId = supplier.SupplierPlants.First(x => x.IsDefault && !x.IsDeleted).PlantId;
                        }
                        else if (supplier.SupplierPlants.Count(x => !x.IsDeleted) == 1)
                        {
                            Entity.PlantId = supplier.SupplierPlants.First(x => !x.IsDeleted).PlantId;
                        }
                        else
                        {
                            Entity.PlantId = null;
                        }

                        // Subcontractor load and unload set the holder deposit. Production sets
                        // the document deposit, with 0 when the supplier has none.
                        if (TransactionTypeModel.IsSubcontractorTreatmentIdLoad || TransactionTypeModel.IsSubcontractorTreatmentIdUnload)
                        {
                            // Set destination deposit for loads and unloads of processings
                            Entity.HolderDepositId = supplier.DepositId;
                        }

                        if (TransactionTypeModel.IsSubcontractorTreatmentIdProduction)
                        {
                            // Set transaction deposit for production of processings
                            Entity.DepositId = supplier.DepositId ?? 0;
                        }
                    }
                }
                // Only SupplierId is notified from here. The currency properties are notified by
                // the CurrencyId setter, and the other copied fields are not notified.
                NotifyPropertyChanged();
            }
        }

        public int? CustomerId
        {
            get => Entity.CustomerId;
            set
            {
                Entity.CustomerId = value;
                // As with the supplier, clearing the customer keeps the previously copied values.
                if (!Entity.CustomerId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // FirstOrDefault with no null check means a customer id that is not found
                        // throws on the next line.
                        var customer = dbContext.Customers.Include(nameof(Customer.CustomerDestinations))
                            .Where(x => x.Id == Entity.CustomerId).AsNoTracking().FirstOrDefault();
                        Entity.PaymentMethodId = customer.PaymentMethodId;
                        Entity.DeadlineId = customer.DeadlineId;
                        Entity.CarriageTypeId = customer.CarriageTypeId;
                        Entity.TransportTypeId = customer.TransportTypeId;
                        // Discounts follow the same rule as for suppliers: the customer's
                        // Discount2 becomes Discount1, and Discount2 is reset to zero.
                        Entity.Discount1 = customer.Discount2.GetValueOrDefault();
                        Entity.Discount2 = new Decimal();
                        CurrencyId = customer.CurrencyId;
                        // The destination is the default destination, else the only live one, else
                        // null.
                        if (customer.CustomerDestinations.Count(x => x.IsDefault && !x.IsDeleted) >= 1)
                        {
                            Entity.DestinationId = customer.CustomerDestinations.First(x => x.IsDefault && !x.IsDeleted).DestinationId;
                        }
                        else if (customer.CustomerDestinations.Count(x => !x.IsDeleted) == 1)
                        {
                            Entity.DestinationId = customer.CustomerDestinations.First(x => !x.IsDeleted).DestinationId;
                        }
                        else
                        {
                            Entity.DestinationId = null;
                        }
                    }
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The Deposit notification makes the lookup query run again for the new id. This setter
        /// never changes the series.
        /// </summary>
        public int DepositId
        {
            get { return Entity.DepositId; }
            set
            {
                Entity.DepositId = value;
                NotifyPropertyChanged(nameof(Deposit));
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Uses the same entity field as DepositId. It differs only in the series step below.
        /// </summary>
        public int LightInboundDepositId
        {
            get { return Entity.DepositId; }
            set
            {
                Entity.DepositId = value;
                // With series enabled, the deposit's series replaces the document series, but only
                // when the deposit has one.
                if (!((int?)Entity.DepositId).IsNullOrZero() && SeriesHelpers.HasSeries)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only a live deposit is read. A deleted or missing deposit gives null and
                        // leaves the series as it was.
                        var seriesId = dbContext.Deposits.Where(x => x.Id == Entity.DepositId && !x.IsDeleted).Select(x => x.SeriesId).FirstOrDefault();
                        if (!seriesId.IsNullOrZero())
                        {
                            Entity.SeriesId = seriesId;
                        }
                    }
                }

                NotifyPropertyChanged(nameof(Deposit));
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? HolderDepositId
        {
            get { return Entity.HolderDepositId; }
            set
            {
                Entity.HolderDepositId = value;
                NotifyPropertyChanged(nameof(HolderDeposit));
                NotifyPropertyChanged(nameof(HolderDepositId));
            }
        }

        public int? CurrencyId
        {
            get { return Entity.CurrencyId; }
            set
            {
                Entity.CurrencyId = value;
                // Takes the most recent live exchange rate for the currency. With no rate, the
                // value is 0.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // For example, live rates dated 1 January at 1.10 and 1 February at 1.12 give
                    // 1.12.
                    var exchangeRates = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == Entity.CurrencyId).OrderByDescending(x => x.Date);
                    // Any and First each run a query on the same ordered set.
                    if (exchangeRates.Any())
                    {
                        Entity.ExchangeRateValue = exchangeRates.First().ExchangeRateValue;
                    }
                    else
                    {
                        Entity.ExchangeRateValue = new Decimal();
                    }
                }
                NotifyPropertyChanged(nameof(Currency));
                NotifyPropertyChanged(nameof(CurrencyId));
            }
        }

        public int? CarrierId
        {
            get { return Entity.CarrierId; }
            set
            {
                Entity.CarrierId = value;
                // Copies the plates from the carrier. Clearing the carrier also clears the driver.
                if (!Entity.CarrierId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A carrier id that does not exist throws here, after the id is already
                        // stored.
                        var carrier = dbContext.Carriers.First(x => x.Id == Entity.CarrierId);
                        // The plates are written to the entity fields, not through the
                        // LicensePlate setters. This skips their trip updates, and UpdateTrip runs
                        // once below instead.
                        Entity.LicensePlate = carrier.LicensePlate;
                        Entity.TrailerLicensePlate = carrier.TrailerLicensePlate;
                        UpdateTrip();
                    }
                }
                else
                {
                    // Clearing the driver through its property with null does not call UpdateTrip.
                    DriverId = null;
                }
                // Only CarrierId raises a notification here.
                NotifyPropertyChanged(nameof(CarrierId));
            }
        }

        public int? DriverId
        {
            get { return Entity.DriverId; }
            set
            {
                // Raises no notification. A non-empty driver is copied into an empty trip field at
                // once.
                Entity.DriverId = value;
                if (!Entity.DriverId.IsNullOrZero())
                {
                    UpdateTrip();
                }
            }
        }

        public string LicensePlate
        {
            get { return Entity.LicensePlate; }
            set
            {
                Entity.LicensePlate = value;
                // Each non-empty plate is written straight away into the linked trip if the trip
                // has no plate yet. Clearing the plate leaves the trip alone.
                if (!string.IsNullOrEmpty(Entity.LicensePlate))
                {
                    UpdateTrip();
                }
                NotifyPropertyChanged();
            }
        }

        public string TrailerLicensePlate
        {
            get { return Entity.TrailerLicensePlate; }
            set
            {
                Entity.TrailerLicensePlate = value;
                if (!string.IsNullOrEmpty(Entity.TrailerLicensePlate))
                {
                    UpdateTrip();
                }
                NotifyPropertyChanged();
            }
        }

        public int? TripId
        {
            get { return Entity.TripId; }
            set
            {
                // Clearing the trip keeps the carrier, driver and plate values already on the
                // document.
                Entity.TripId = value;
                // Loading a trip overwrites carrier, driver, transport date and plates. The fields
                // are set directly so UpdateTrip does not write them back.
                if (!Entity.TripId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A deleted or missing trip makes First throw.
                        var trip = dbContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted).AsNoTracking()
                            .First();
                        Entity.CarrierId = trip.CarrierId;
                        // The transport date goes through its property so that its date-part and
                        // time-part views are notified as well.
                        TransportDateTime = trip.TransportDateTime;
                        Entity.DriverId = trip.DriverId;
                        Entity.LicensePlate = trip.LicensePlate;
                        Entity.TrailerLicensePlate = trip.TrailerLicensePlate;
                    }
                }
                // Every field the trip may have changed is notified, even when the trip was
                // cleared and nothing else changed.
                NotifyPropertyChanged(nameof(CarrierId));
                NotifyPropertyChanged(nameof(DriverId));
                NotifyPropertyChanged(nameof(LicensePlate));
                NotifyPropertyChanged(nameof(TrailerLicensePlate));
                NotifyPropertyChanged(nameof(TripId));
            }
        }

        public string HolderNameAsync
        {
            get
            {
                // The account type of the transaction type picks the holder. Checks run in the
                // order customer, supplier, machine, deposit, and the first match wins. No match
                // gives an empty string.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                {
                    // Customer runs a query each time it is read, and it is null for a missing or
                    // deleted record.
                    return Customer.Name1;
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                {
                    return Supplier.Name1;
                }
                if (TransactionTypeModel.IsAccountTypeIdMachine)
                {
                    return Machine.Description;
                }
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    return Deposit.Description;
                }
                return string.Empty;
            }
        }

        public string HolderCodeAsync
        {
            get
            {
                // Follows the same account-type order as HolderNameAsync, reading the code instead
                // of the name.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                {
                    return Customer.Code;
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                {
                    return Supplier.Code;
                }
                if (TransactionTypeModel.IsAccountTypeIdMachine)
                {
                    return Machine.Code;
                }
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    return Deposit.Code;
                }
                return string.Empty;
            }
        }

        public string HolderAddressAsync
        {
            get
            {
                // There is no machine branch, so a machine account type gives an empty string.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                {
                    return Customer.Address;
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                {
                    return Supplier.Address;
                }
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    return Deposit.Address;
                }
                return string.Empty;
            }
        }

        public string HolderLocationAsync
        {
            get
            {
                // Each mention of Customer is a separate query, so this branch can run four reads.
                // An absent city gives a line such as "12345  ()".
                if (TransactionTypeModel.IsAccountTypeIdCustomer && Customer != null)
                {
                    return Customer.Cap + " " + Customer.City?.Name + " (" + Customer.City?.Province?.Code + ")";
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier && Supplier != null)
                {
                    return Supplier.Cap + " " + Supplier.City?.Name + " (" + Supplier.City?.Province?.Code + ")";
                }
                if (TransactionTypeModel.IsAccountTypeIdDeposit && Deposit != null)
                {
                    return Deposit.Cap + " " + Deposit.City?.Name + " (" + Deposit.City?.Province?.Code + ")";
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// This returns the same postal code, city and province text as HolderLocationAsync.
        /// </summary>
        public string HolderFiscalCode
        {
            // Unlike HolderLocationAsync, there is no deposit branch, so deposit account types
            // give an empty string.
            get
            {
                if (TransactionTypeModel.IsAccountTypeIdCustomer && Customer != null)
                {
                    return Customer.Cap + " " + Customer.City?.Name + " (" + Customer.City?.Province?.Code + ")";
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier && Supplier != null)
                {
                    return Supplier.Cap + " " + Supplier.City?.Name + " (" + Supplier.City?.Province?.Code + ")";
                }
                return string.Empty;
            }
        }
        public virtual string HolderEmail
        {
            get
            {
                // The Entity check comes first. Then the account type picks the customer or the
                // supplier, and any other type gives an empty string.
                if (Entity != null)
                {
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return Customer.Email;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return Supplier.Email;
                    }
                }
                return string.Empty;
            }
        }

        public virtual string HolderFaxNumber
        {
            get
            {
                if (Entity != null)
                {
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return Customer.FaxNumber;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return Supplier.FaxNumber;
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        public virtual string HolderPhoneNumber
        {
            get
            {
                // Follows the same pattern as HolderEmail and HolderFaxNumber, with one query for
                // the chosen holder.
                if (Entity != null)
                {
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return Customer.PhoneNumber;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return Supplier.PhoneNumber;
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        public string HolderVatNumber
        {
            get
            {
                // Only customers and suppliers have a VAT number here. Machines and deposits give
                // an empty string.
                if (Entity != null)
                {
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return Customer.VatNumber;
                    }
                    else if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return Supplier.VatNumber;
                    }
                }
                return string.Empty;
            }
        }

        public virtual string HolderDestinationPointNameAsync
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A set destination wins over the customer's own name. Without one, the
                    // customer record is read, and First throws when CustomerId matches nothing.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return !Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Name1
                            : dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Name1;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        // For suppliers, the plant takes the destination's role, and the plant
                        // name wins over the supplier name.
                        return !Entity.PlantId.IsNullOrZero()
                            ? dbContext.Plants.Where(x => x.Id == Entity.PlantId).First().Name1
                            : dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Name1;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        // For deposits, the fallback is the holder deposit's description, not
                        // DepositId. This matches the holder deposit that the SupplierId setter
                        // fills for subcontracting.
                        return !Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Name1
                            : dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Description;
                    }
                    return string.Empty;
                }
            }
        }

        public string HolderDestinationPointAddressAsync
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        // Uses the same choice of source as HolderDestinationPointNameAsync,
                        // returning the address.
                        return !Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Address
                            : dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Address;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return !Entity.PlantId.IsNullOrZero()
                            ? dbContext.Plants.Where(x => x.Id == Entity.PlantId).First().Address
                            : dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Address;
                    }
                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return !Entity.DestinationId.IsNullOrZero()
                            ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Address
                            : dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Address;
                    }
                    return string.Empty;
                }
            }
        }

        public string HolderDestinationPointLocationAsync
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    string city = string.Empty;
                    string province = string.Empty;
                    string cap = string.Empty;
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        // The customer is loaded even when a destination will be used, so a
                        // missing customer throws before the destination is checked.
                        var customer = dbContext.Customers.Include(nameof(City)).Include("City.Province")
                            .Where(x => x.Id == Entity.CustomerId).First();
                        var destination = dbContext.Destinations.Include(nameof(City)).Include("City.Province")
                            .Where(x => x.Id == Entity.DestinationId).FirstOrDefault();
                        if (destination != null)
                        {
                            city = destination.City != null ? destination.City.Name : string.Empty;
                            province = (destination.City != null && destination.City.Province != null) ? destination.City.Province.Code : string.Empty;
                            cap = destination.Cap;
                        }
                        else
                        {
                            city = customer.City != null ? customer.City.Name : string.Empty;
                            province = (customer.City != null && customer.City.Province != null) ? customer.City.Province.Code : string.Empty;
                            cap = customer.Cap;
                        }
                        // The result follows the pattern postal code, space, city, then the
                        // province code in brackets, for example "12345 Town (PR)".
                        return cap + " " + city + " (" + province + ")";
                    }
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        // Same pattern as the customer branch, with the plant taking the
                        // destination's role.
                        var supplier = dbContext.Suppliers.Include(nameof(City)).Include("City.Province")
                            .Where(x => x.Id == Entity.SupplierId).First();
                        var plant = dbContext.Plants.Include(nameof(City)).Include("City.Province")
                            .Where(x => x.Id == Entity.PlantId).FirstOrDefault();
                        if (plant != null)
                        {
                            city = plant.City != null ? plant.City.Name : string.Empty;
                            province = (plant.City != null && plant.City.Province != null) ? plant.City.Province.Code : string.Empty;
                            cap = plant.Cap;
                        }
                        else
                        {
                            city = supplier.City != null ? supplier.City.Name : string.Empty;
                            province = (supplier.City != null && supplier.City.Province != null) ? supplier.City.Province.Code : string.Empty;
                            cap = supplier.Cap;
                        }
                        return cap + " " + city + " (" + province + ")";
                    }
                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        // For deposits, the holder deposit is the fallback, and a missing holder
                        // deposit throws here.
                        var deposit = dbContext.Deposits.Include("City.Province")
                            .Where(x => x.Id == Entity.HolderDepositId).First();
                        var destination = dbContext.Destinations.Include("City.Province")
                            .Where(x => x.Id == Entity.DestinationId).FirstOrDefault();
                        if (destination != null)
                        {
                            city = destination.City != null ? destination.City.Name : string.Empty;
                            province = (destination.City != null && destination.City.Province != null) ? destination.City.Province.Code : string.Empty;
                            cap = destination.Cap;
                        }
                        else
                        {
                            city = deposit.City != null ? deposit.City.Name : string.Empty;
                            province = (deposit.City != null && deposit.City.Province != null) ? deposit.City.Province.Code : string.Empty;
                            cap = deposit.Cap;
                        }
                        return cap + " " + city + " (" + province + ")";
                    }
                    return string.Empty;
                }
            }
        }

        public int PalletNumber
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int count = 0;
                    // Rows counted are live, not pallet movements, and without a charge. UdcNumber
                    // wins when it is non-zero. Otherwise the row's live pallets are counted. For
                    // example, a row with UdcNumber 3 plus a row with 0 and 2 pallets gives 5.
                    var rows = dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && x.IsDeleted == false && x.IsPalletMovement == false && x.ChargeId == null);
                    foreach (var row in rows)
                    {
                        if (row.UdcNumber == 0)
                        {
                            if (row.ProductTransactionRowPallets.Any(x => !x.IsDeleted))
                            {
                                int rowNumber = row.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Count();
                                count = count + rowNumber;
                            }
                        }
                        else
                        {
                            count = count + row.UdcNumber;
                        }
                    }
                    return count;
                }
            }
        }

        public decimal GrossWeight
        {
            get
            {
                // The helper works from the saved Id, so a new, unsaved document is measured
                // against Id 0.
                return ProductTransactionHelpers.GetGrossWeight(Entity.Id);
            }
        }

        public string HeadquartersInformation
        {
            get
            {
                return InstallationUtils.HeadquarterInformations;
            }
        }

        public List<SubjectModel> ParsedSubjects
        {
            get
            {
                // A context is opened on every read, including cached reads where it is not used.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_parsedSubjects == null)
                    {
                        _parsedSubjects = new List<SubjectModel>();
                        // Subjects are taken in the order movements first mention them. The last
                        // one is flagged, and ParsedModelsList reads balances from that subject.
                        var subjectIds = PalletMovementModels.Where(x => !x.Entity.IsDeleted).Select(x => x.Entity.SubjectId).Distinct();
                        // subjectIds is a deferred query over the cached movements. Count and the
                        // foreach each walk it. For example, subjects 7, 7, 9 give the list [7,
                        // 9], with 9 flagged as last.
                        var count = subjectIds.Count();
                        var counter = 0;
                        foreach (int Id in subjectIds)
                        {
                            counter++;
                            // A subject id without a subject row makes First throw.
                            var subject = dbContext.Subjects.First(x => x.Id == Id);
                            var subM = new SubjectModel(subject);
                            if (counter == count)
                            {
                                subM.IsLastSubject = true;
                            }
                            _parsedSubjects.Add(subM);
                        }
                    }
                    return _parsedSubjects;
                }

            }
            set
            {
                // A replacement list with no IsLastSubject entry makes ParsedModelsList throw when
                // it looks up the last subject.
                _parsedSubjects = value;
                NotifyPropertyChanged();
            }
        }

        public List<PalletMovementModel> PalletMovementModels
        {
            get
            {
                if (_palletMovementModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _palletMovementModels = new List<PalletMovementModel>();
                        // Only live movements are loaded. The later !IsDeleted filters matter only
                        // for flags changed in memory after the load.
                        var palletMovements = dbContext.PalletMovements.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).ToList();
                        foreach (var palletMovement in palletMovements)
                        {
                            var palletMovementModel = new PalletMovementModel(palletMovement);
                            _palletMovementModels.Add(palletMovementModel);
                        }
                    }
                }
                return _palletMovementModels;
            }
        }

        public List<PalletMovementModel> ParsedModelsList
        {
            get
            {
                if (_parsedModelsList == null)
                {
                    _parsedModelsList = new List<PalletMovementModel>();
                    // Keeps one movement per distinct product and absolute quantity pair. For
                    // example, two movements of product 5 with quantities 10 and -10 give one
                    // entry. Its Balance is set from the last parsed subject.
                    var movements = PalletMovementModels.Where(x => !x.Entity.IsDeleted)
                        .Select(x => new { ProductId = x.Entity.ProductId, AbsoluteQuantity = x.AbsoluteQuantity }).Distinct();
                    foreach (var movement in movements)
                    {
                        // First returns the cached instance from PalletMovementModels, so setting
                        // Balance below also changes that shared model.
                        var palletMovementModel = PalletMovementModels
                            .First(x => !x.Entity.IsDeleted && (x.Entity.ProductId == movement.ProductId) && (x.AbsoluteQuantity == movement.AbsoluteQuantity));
                        // There is always a last subject here, because any movement in this loop
                        // also gave a subject to ParsedSubjects. The lookup repeats on each pass
                        // but returns the same id.
                        int subjectId = ParsedSubjects.First(x => x.IsLastSubject).Entity.Id;
                        palletMovementModel.Balance = PalletMovementModel.GetBalance(subjectId, palletMovementModel.Entity.ProductId);
                        _parsedModelsList.Add(palletMovementModel);
                    }
                }
                return _parsedModelsList;
            }
        }

        /// <summary>
        /// The document as JSON (references back to it left out), as traced with the document.
        /// </summary>
        public string JsonString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(Entity, new Newtonsoft.Json.JsonSerializerSettings
            {
                ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
            });
        }

        public bool HasPalletMovements
        {
            get
            {
                // The first read builds the movements, subjects and balances, with their queries.
                return ParsedModelsList.Any();
            }
        }

        public List<PalletMovementModel> SupplierPalletMovements
        {
            get
            {
                if (_supplierPalletMovements == null)
                {
                    _supplierPalletMovements = new List<PalletMovementModel>();
                    // Any other account type keeps an empty list, which is cached as well.
                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (!Entity.SupplierId.IsNullOrZero())
                            {
                                // Balances cover movements of the supplier and of all its live
                                // plants. Quantities are cast to int before being summed.
                                var plantIds = dbContext.SuppliersPlants.Where(x => !x.IsDeleted && x.SupplierId == Entity.SupplierId).Select(x => x.PlantId).ToList();
                                // Every live movement of the supplier and its plants is loaded,
                                // across all documents, not only this one.
                                var movements = dbContext.PalletMovements.Include(nameof(PalletMovement.Product)).Include(nameof(PalletMovement.ProductTransaction))
                                .Where(x => (!x.IsDeleted) && ((x.Subject.TableRecordId == Entity.SupplierId && x.Subject.TableId == PalletMovementModel.SuppliersTableId) ||
                                (x.Subject.TableId == PalletMovementModel.PlantsTableId && plantIds.Contains(x.Subject.TableRecordId)))).ToList()
                                .Select(x => new PalletMovementModel(x)).ToList();
                                foreach (var productId in movements.Select(x => x.Entity.ProductId).Distinct().ToList())
                                {
                                    var subModel = movements.Where(x => x.Entity.ProductId == productId).ToList();
                                    var valuePositive = new decimal();
                                    var valueNegative = new decimal();
                                    foreach (var movement in subModel)
                                    {
                                        if (movement.Entity.Quantity > 0)
                                        {
                                            // The int cast drops fractions. For example, a
                                            // movement of 2.7 adds 2.
                                            valuePositive = valuePositive + (int)movement.Entity.Quantity;
                                        }
                                        else
                                        {
                                            valueNegative = valueNegative + (int)movement.AbsoluteQuantity;
                                        }
                                    }
                                    // A display-only model that is not attached to any context. It
                                    // carries the product, this document's quantity and the
                                    // running balance.
                                    var model = new PalletMovementModel(new PalletMovement());
                                    model.Entity.ProductId = productId;
                                    if (ParsedModelsList.Any(x => x.Entity.ProductId == productId))
                                    {
                                        // Takes the absolute quantity of the first parsed movement
                                        // for the product. The sign is lost, so a return of -10
                                        // shows as 10.
                                        model.Quantity = ParsedModelsList.Where(x => x.Entity.ProductId == productId).Select(x => x.AbsoluteQuantity).FirstOrDefault();
                                    }
                                    // Balance is incoming minus outgoing. For example, +20, +5 and
                                    // -8 give 25 - 8 = 17. Quantity shows this document's amount
                                    // for the product, or 0 if the document has none.
                                    model.Balance = (int)(valuePositive - valueNegative);
                                    _supplierPalletMovements.Add(model);
                                }
                            }
                        }
                    }
                }
                return _supplierPalletMovements;
            }
        }

        public List<PalletMovementModel> CustomerPalletMovements
        {
            get
            {
                if (_customerPalletMovements == null)
                {
                    _customerPalletMovements = new List<PalletMovementModel>();
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (!Entity.CustomerId.IsNullOrZero())
                            {
                                // Same as the supplier version, but the subject is the customer or
                                // one of its live destinations.
                                var destinationIds = dbContext.CustomersDestinations.Where(x => !x.IsDeleted && x.CustomerId == Entity.CustomerId).Select(x => x.DestinationId).ToList();
                                // Mirrors the supplier query, with the customer and destination
                                // table ids as the subject filter.
                                var movements = dbContext.PalletMovements.Include(nameof(PalletMovement.Product)).Include(nameof(PalletMovement.ProductTransaction))
                                    .Where(x => (!x.IsDeleted) && ((x.Subject.TableRecordId == Entity.CustomerId && x.Subject.TableId == PalletMovementModel.CustomersTableId) ||
                                    (x.Subject.TableId == PalletMovementModel.DestinationsTableId && destinationIds.Contains(x.Subject.TableRecordId)))).ToList()
                                    .Select(x => new PalletMovementModel(x)).ToList();
                                foreach (var productId in movements.Select(x => x.Entity.ProductId).Distinct().ToList())
                                {
                                    var subModel = movements.Where(x => x.Entity.ProductId == productId).ToList();
                                    var valuePositive = new decimal();
                                    var valueNegative = new decimal();
                                    foreach (var movement in subModel)
                                    {
                                        if (movement.Entity.Quantity > 0)
                                        {
                                            valuePositive = valuePositive + (int)movement.Entity.Quantity;
                                        }
                                        else
                                        {
                                            valueNegative = valueNegative + (int)movement.AbsoluteQuantity;
                                        }
                                    }
                                    var model = new PalletMovementModel(new PalletMovement());
                                    model.Entity.ProductId = productId;
                                    if (ParsedModelsList.Any(x => x.Entity.ProductId == productId))
                                    {
                                        model.Quantity = ParsedModelsList.Where(x => x.Entity.ProductId == productId).Select(x => x.AbsoluteQuantity).FirstOrDefault();
                                    }
                                    // For example, +30 and -12 across all documents give a balance
                                    // of 18. Fractions are dropped by the casts above.
                                    model.Balance = (int)(valuePositive - valueNegative);
                                    _customerPalletMovements.Add(model);
                                }
                            }
                        }
                    }
                }
                return _customerPalletMovements;
            }
        }

        public bool CanUserSeePriceAndValues
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Without a session the user id is 0, which usually matches no deny row, so
                    // prices stay visible.
                    var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                    // Prices are hidden when either unit-value field is set not visible for the
                    // user.
                    var denyRights = dbContext.UserSecureFields.Where(x => x.UserId == userId).Where(x => !x.IsVisible).Where(x => !x.IsDeleted).Where(x => x.SecureField.Name.Equals("InboundProductTransactionRowsValuePerUnit") || x.SecureField.Name.Equals("InboundProductTransactionRowsInvoiceValuePerUnit"));
                    if (denyRights.Any())
                    {
                        return false;
                    }
                    return true;
                }
            }
        }

        public string PrintedByName
        {
            get
            {
                // Prefers the personal details of the authentication entity, then the username,
                // and otherwise returns an empty string.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(Entity.UserId);
                    if (user != null)
                    {
                        return user.Username;
                    }
                    return "";
                }
                return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
            }
        }

        public string DiscountString
        {
            get
            {
                // Both zero gives an empty string. For example, 10 and 5 give "10.00% + 5.00%",
                // with the current culture's number format.
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0)
                {
                    return "";
                }
                return $"{Entity.Discount1:N2}% + {Entity.Discount2:N2}%";
            }
        }

        public string PriceTitleString
        {
            get
            {
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // The title comes from a customer-row resource key and is shared with other
                // documents.
                string title = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label");
                // A price management setting of 1000 means prices are expressed per thousand
                // units.
                if (priceManagement == 1000)
                    return title + " x 1000";
                return title;
            }
        }

        public decimal TotalQuantities
        {
            get
            {
                // Sums the cached row snapshot, so totals lag behind database changes until the
                // row cache is cleared.
                return DynaInboundProductTransactionRowModels.Sum(x => x.Entity.MainQuantity);
            }
        }

        public decimal TotalPurchaseOrderRowQuantities
        {
            get
            {
                // Rows without a purchase order row add 0.
                return DynaInboundProductTransactionRowModels.Sum(x => x.Entity.PurchaseOrderRow?.MainQuantity ?? 0);
            }
        }

        public int TotalUdc
        {
            get
            {
                // The cached live rows' UdcNumber values are summed as they are. This differs from
                // PalletNumber, which also counts row-pallets and skips pallet-movement and charge
                // rows.
                return DynaInboundProductTransactionRowModels.Sum(x => x.Entity.UdcNumber);
            }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Leaves the entity to the base class. None of the new-document defaults below are
        /// applied.
        /// </summary>
        public DynaInboundProductTransactionModel()
        {
        }

        /// <summary>
        /// Loading by id is done by the base class with its own default includes.
        /// </summary>
        public DynaInboundProductTransactionModel(int inboundProductTransactionId, ErpDatabaseContainer dbContext) : base(inboundProductTransactionId, dbContext)
        {
        }

        /// <summary>
        /// The include paths, such as DefaultIncludes, decide which navigations are loaded with the
        /// entity.
        /// </summary>
        public DynaInboundProductTransactionModel(int inboundProductTransactionId, ErpDatabaseContainer dbContext, List<string> includes) : base(inboundProductTransactionId, dbContext,
            includes)
        {
        }

        /// <summary>
        /// A new entity passed here always receives the defaults from the constructor below.
        /// </summary>
        public DynaInboundProductTransactionModel(ProductTransaction entity) : this(entity, true)
        {
        }

        /// <summary>
        /// A new entity gets the current user, the Editing state, today's document date and issue
        /// date, the current issue time, and the employee's deposit for the selected database. With
        /// shouldInitializeEntity false it is left untouched.
        /// </summary>
        public DynaInboundProductTransactionModel(ProductTransaction entity, bool shouldInitializeEntity = true) : base(entity)
        {
            if (Entity != null && Entity.IsNew && shouldInitializeEntity)
            {
                // DocumentNumber is changed only when the transaction type is set and has a
                // counter.
                if (!((int?)Entity.TransactionTypeId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The placeholder number marks a type that has a counter. Save replaces it
                        // with the next code.
                        if (!dbContext.TransactionTypes.Where(x => x.Id == Entity.TransactionTypeId && !x.IsDeleted).Select(x => x.CounterId).FirstOrDefault().IsNullOrZero())
                        {
                            Entity.DocumentNumber = "########";
                        }
                    }
                }
                // Without a session the document's user is 0.
                Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                Entity.StateId = EditingStateId;
                Entity.DocumentDate = DateTime.Now.Date;
                Entity.IssueDate = DateTime.Now.Date;
                // The date fields are set together so that IssueDate stays the date part of
                // IssueDateTime, which is the rule the IssueDate setter also keeps.
                Entity.IssueDateTime = DateTime.Now;

                var authenticationEntity = SessionHandler.GetAuthenticationEntity();
                var currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
                // Only deposits whose database connection string matches the selected one count.
                // When none matches, the value is 0 and DepositId is kept. The cast gives null
                // when the personal entity is not an Employee.
                var depositId = (new AuthenticationEntityModel(authenticationEntity).PersonalInformationsEntity as Employee).EmployeeDeposits
                    .Where(x => DatabaseContextManager.BuildConnectionString(x.Database, null) == currentDb)
                    .Select(y => y.TableRecordId).FirstOrDefault();
                if (depositId != 0)
                {
                    Entity.DepositId = depositId;
                }
            }
        }

        #endregion Constructor

        /// <summary>
        /// Sets the receipt's UpdatedAt to the latest stamp among itself, its movements, its rows
        /// and their row-pallets, so a change to any child marks the parent as changed. This
        /// includes deleted children.
        /// </summary>
        public override void SetFatherUpdatedAt(ErpDatabaseContainer dbContext)
        {
            var updatedAtList = new List<DateTime>();
            // Entity.UpdatedAt is always in the list, so Max never runs on an empty sequence.
            updatedAtList.Add(Entity.UpdatedAt);
            updatedAtList.AddRange(Entity.PalletMovements.Select(x => x.UpdatedAt));
            updatedAtList.AddRange(Entity.ProductTransactionRows.Select(x => x.UpdatedAt));
            updatedAtList.AddRange(Entity.ProductTransactionRows.SelectMany(x => x.ProductTransactionRowPallets).Select(x => x.UpdatedAt));
            // For example, a parent at 10:00, a row at 10:05 and a row-pallet at 10:07 give 10:07.
            Entity.UpdatedAt = updatedAtList.Max();
            // Saves at once on the given context, apart from any save by the caller.
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Saving assigns the real number, moves Editing to Printed, persists the receipt, builds
        /// pallet movements when there are none, and then syncs interfaces and roll stock. Returns
        /// null when SaveChanges reports -1.
        /// </summary>
        public override ProductTransaction Save(ErpDatabaseContainer dbContext)
        {
            // The placeholder is set by the constructor only when the transaction type has a
            // counter. The counter is consumed here so the number is taken at save time. The
            // .Value call throws if the type has no counter.
            if (!((int?)Entity.TransactionTypeId).IsNullOrZero() && Entity.DocumentNumber == "########")
            {
                // Only a live transaction type is read. A deleted type gives null, and .Value then
                // throws.
                var counterId = dbContext.TransactionTypes.Where(x => x.Id == Entity.TransactionTypeId && x.IsDeleted == false)
                    .Select(x => x.CounterId).FirstOrDefault().Value;
                var counterModel = new CounterModel(counterId, dbContext);
                // Taking the code here means an abandoned new document does not use up a number.
                Entity.DocumentNumber = counterModel.GetNextAvailableCode();
            }
            // Only Editing moves to Printed. Documents in any other state keep their state on
            // save.
            if (IsStateIdEditing)
            {
                Entity.StateId = PrintedStateId;
                NotifyPropertyChanged(nameof(State));
            }

            // A detached entity, such as the copy from CreateDocumentFast or an entity loaded with
            // no tracking, is added as new. Its rows in the object graph are added with it.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactions.Add(Entity);
            }

            var rowsChanged = dbContext.SaveChanges();
            // Entity Framework reports the number of written entries. Only the -1 value stops the
            // save.
            if (rowsChanged == -1)
            {
                return null;
            }

            // Pallet movements are generated only when the receipt has none and no row is itself a
            // pallet movement, so a second save does not duplicate them.
            if (!Entity.PalletMovements.Any(x => !x.IsDeleted))
            {
                if (!Entity.ProductTransactionRows.Any(x => x.IsPalletMovement && !x.IsDeleted))
                {
                    // Build receives the Id that the first SaveChanges gave a new document.
                    PalletMovementHelper.Build(Entity.Id, dbContext);
                }
            }

            // A second save is needed because Build runs after the receipt has its Id.
            rowsChanged = dbContext.SaveChanges();
            if (rowsChanged == -1)
            {
                return null;
            }
            // This runs after both saves, so movements created by Build are part of the latest
            // UpdatedAt.
            SetFatherUpdatedAt(dbContext);
            // Interfaces are synced only after everything is saved and the stamps are set.
            InboundProductTransactionInterfacesHelper.SyncInboundProductTransaction(dbContext, Entity);
            // Uses its own context and reads the in-memory rows of the entity.
            GenerateRollStock();
            return Entity;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by Id through the given context, so the record is reloaded and unsaved
            // in-memory changes to Entity are not used.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Soft-deletes the receipt, its live rows, their row-pallets, pallet movements and chosen
        /// links, then saves once. Returns false only when SaveChanges reports -1. The dbContext
        /// parameter is dereferenced at once, so the null default cannot be used.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Loads the pallets and both link directions of every row in one query. An unknown id
            // makes First throw. A document already deleted is still found.
            var inboundProductTransaction = dbContext.ProductTransactions
                .Include("TransactionType")
                .Include("Deposit")
                .Include("ProductTransactionRows.ProductTransactionRowPallets.Pallet")
                .Include("ProductTransactionRows.ProductTransactionRowLinks.LinkedProductTransactionRow")
                .Include("ProductTransactionRows.ProductTransactionRowChildrenLinks.LinkedProductTransactionRow")
                .Include("PalletMovements")
                .First(x => x.Id == id);
            var transactionTypeModel = new DynaTransactionTypeModel(inboundProductTransaction.TransactionType);
            // Rows deleted before this call are not touched again.
            foreach (var productTransactionRow in inboundProductTransaction.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                // Pallets whose inbound row is a different row entered through an earlier
                // document. They are not deleted. Each one goes back to the previous step's row
                // and to that step's deposit.
                foreach (var pallet in productTransactionRow.ProductTransactionRowPallets
                    .Where(x => x.Pallet.InboundProductTransactionRowId != null &&
                                x.Pallet.InboundProductTransactionRowId != productTransactionRow.Id &&
                                !x.IsDeleted).ToList())
                {
                    // Only this document's row-pallet is soft-deleted. The pallet itself stays
                    // live.
                    pallet.IsDeleted = true;

                    // Finds the row-pallet of the earlier step for this pallet. The First call
                    // below throws if no such step exists.
                    int? previousProductTransactionRowPalletId =
                        DynaInboundProductTransactionRowPalletModel.GetPreviousProductTransactionRowPalletStep(pallet.PalletId, pallet.Id);

                    var previousProductTransactionRowPallet = dbContext.ProductTransactionRowPallets.Include(nameof(ProductTransactionRowPallet.ProductTransactionRow) + "." + nameof(ProductTransactionRow.ProductTransaction))
                        .AsNoTracking().First(x => x.Id == previousProductTransactionRowPalletId);

                    // The pallet now points out of the earlier step's row, so stock sees it leave
                    // that row again.
                    pallet.Pallet.OutboundProductTransactionRowId = previousProductTransactionRowPallet.ProductTransactionRowId;

                    pallet.Pallet.HasBeenDownloaded = true;

                    // Puts the pallet in the inbound location of the earlier step's deposit.
                    // Without one, it takes the first live location of that deposit.
                    var deposit = dbContext.Deposits.AsNoTracking().FirstOrDefault(x =>
                        x.Id == previousProductTransactionRowPallet.ProductTransactionRow.ProductTransaction.DepositId);

                    // The deposit comes from the earlier step's document, not from this receipt.
                    if (!deposit.DefaultInboundLocationId.IsNullOrZero())
                    {
                        pallet.Pallet.DepositLocationId = deposit.DefaultInboundLocationId.GetValueOrDefault();
                    }
                    else
                    {
                        // A deposit with no live location makes First throw.
                        pallet.Pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == deposit.Id && !x.IsDeleted).First().Id;
                    }
                }
                // Pallets first loaded by this row, or with no inbound row, are deleted together
                // with the pallet itself. The && binds tighter than ||, so the IsDeleted filter
                // applies only to the second condition.
                foreach (var pallet in productTransactionRow.ProductTransactionRowPallets.Where(x =>
                    x.Pallet.InboundProductTransactionRowId == null ||
                    x.Pallet.InboundProductTransactionRowId == productTransactionRow.Id &&
                    !x.IsDeleted).ToList())
                {
                    // Both the row-pallet and the pallet are soft-deleted, so the pallet leaves
                    // stock together with this receipt.
                    pallet.IsDeleted = true;
                    pallet.Pallet.IsDeleted = true;
                }

                // Riapro la riga dell'ordine
                if (productTransactionRow.IsClosed && !productTransactionRow.PurchaseOrderRowId.IsNullOrZero())
                {
                    // The ?? 0 never applies, because the condition above has already ruled out a
                    // null PurchaseOrderRowId. A row that was not closed leaves its order row as
                    // it is.
                    dbContext.PurchaseOrderRows.First(x => x.Id == (productTransactionRow.PurchaseOrderRowId ?? 0)).IsClosed = false;
                }

                // Rimuovo eventuale colleamento di SeriesUnload
                var seriesUnloadlink = dbContext.ProductTransactionRowLinks.Where(x => x.LinkType == LinkType.SeriesUnload && x.ProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted)
                    .Include(nameof(ProductTransactionRowLink.ProductTransactionRow)).FirstOrDefault();
                // A series unload link also deletes the matching series load link and the row that
                // link belongs to.
                if (seriesUnloadlink != null)
                {
                    seriesUnloadlink.IsDeleted = true;
                    // Rimuovo eventuale ProductTransactionRow SeriesLoaad
                    var loadProductTransactionRow = dbContext.ProductTransactionRowLinks
                        .Where(x => x.LinkedProductTransactionRowId == seriesUnloadlink.LinkedProductTransactionRowId && x.LinkType == LinkType.SeriesLoad && !x.IsDeleted)
                        .Include(nameof(ProductTransactionRowLink.ProductTransactionRow)).FirstOrDefault();
                    if (loadProductTransactionRow != null)
                    {
                        loadProductTransactionRow.IsDeleted = true;
                        // The row that owns the load link is deleted along with the link.
                        loadProductTransactionRow.ProductTransactionRow.IsDeleted = true;
                    }
                }

                // Charge links delete the linked row as well as the link. Tray-assembly child
                // links below delete only the link.
                List<LinkType> linkTypes = new List<LinkType>
                {
                    LinkType.ChargeInbound, // Charte Inbound
                    LinkType.ChargeOutbound, // Charte Outbound
                    LinkType.ChargeAssociation // Associazione ReservedCharge
                };

                // LinkedProductTransactionRow was included by the query at the top, so both the
                // link and its row are marked without another query.
                foreach (var productTransactionRowLink in productTransactionRow.ProductTransactionRowLinks.Where(x => !x.IsDeleted && linkTypes.Contains(x.LinkType)))
                {
                    productTransactionRowLink.IsDeleted = true;
                    productTransactionRowLink.LinkedProductTransactionRow.IsDeleted = true;
                }

                List<LinkType> trayAssemblyLinkTypes = new List<LinkType>
                {
                    LinkType.TrayAssemblyForAssociation,
                    LinkType.TrayAssemblyForMovement
                };

                // Child links are those where this row is the linked one, and they were included
                // in the query at the top.
                foreach (var productTransactionRowLink in productTransactionRow.ProductTransactionRowChildrenLinks.Where(x => !x.IsDeleted && trayAssemblyLinkTypes.Contains(x.LinkType)))
                {
                    productTransactionRowLink.IsDeleted = true;
                }

                // The row is marked last, after its pallets and links are handled.
                productTransactionRow.IsDeleted = true;
            }
            foreach (var palletMovement in inboundProductTransaction.PalletMovements.Where(x => !x.IsDeleted))
            {
                // The document's pallet movement records are soft-deleted here. Stock movements
                // are cleared by the helper below.
                palletMovement.IsDeleted = true;
            }
            // Pallet stock movements are cleared before the single save, so all deletions commit
            // together.
            Domain.Helpers.PalletMovementHelper.DeletePalletStockMovement(dbContext, inboundProductTransaction.Id);
            inboundProductTransaction.IsDeleted = true;
            // One SaveChanges commits every flag set above on this context.
            var rowsChanged = dbContext.SaveChanges();
            if (rowsChanged == -1)
            {
                return false;
            }
            // The interface sync runs after the save and covers every row, including those already
            // deleted before. Pallet-movement rows and suspended rows are skipped.
            foreach (var productTransactionRow in inboundProductTransaction.ProductTransactionRows.Where(x => !x.IsPalletMovement && !x.IsSuspended))
            {
                // These rows come from the loaded graph and are not filtered by IsDeleted.
                InboundProductTransactionInterfacesHelper.SyncInboundProductTransactionRow(dbContext, productTransactionRow, true);
            }
            return true;
        }

        public override bool Validate()
        {
            // Validators are created once and kept. The base class runs the rules and fills any
            // errors and warnings.
            if (Validator == null)
            {
                Validator = new DynaInboundProductTransactionValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new DynaInboundProductTransactionWarningValidator();
            }
            return base.Validate();
        }

        /// <summary>
        /// Fills only the empty fields of the linked trip from this document and saves right away,
        /// apart from the document's own save.
        /// </summary>
        private void UpdateTrip()
        {
            if (!Entity.TripId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A deleted or missing trip makes First throw. This can happen from a setter,
                    // for example while typing a plate.
                    var trip = dbContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted).First();
                    // Each field is copied only when the document has a value and the trip's field
                    // is empty. Values already on the trip are never overwritten.
                    if (!Entity.CarrierId.IsNullOrZero() && trip.CarrierId.IsNullOrZero())
                    {
                        trip.CarrierId = Entity.CarrierId;
                    }
                    if (!Entity.DriverId.IsNullOrZero() && trip.DriverId.IsNullOrZero())
                    {
                        trip.DriverId = Entity.DriverId;
                    }
                    if (!string.IsNullOrEmpty(Entity.LicensePlate) && string.IsNullOrEmpty(trip.LicensePlate))
                    {
                        trip.LicensePlate = Entity.LicensePlate;
                    }
                    if (!string.IsNullOrEmpty(Entity.TrailerLicensePlate) && string.IsNullOrEmpty(trip.TrailerLicensePlate))
                    {
                        trip.TrailerLicensePlate = Entity.TrailerLicensePlate;
                    }
                    // Commits the trip on its own context, even if the document is never saved.
                    dbContext.SaveChanges();
                }
            }
        }

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            List<Note> notes = new List<Note>();
            if (!Entity.SupplierId.IsNullOrZero())
            {
                // Rules are matched by the entity name of their note usage. Supplier notes are
                // then taken by the supplier's record id.
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Supplier").Select(x => x.NoteUsageId).ToList();
                // Notes are matched by usage and record id, not by table id.
                notes = notes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted ==
                false && x.TableRecordId == Entity.SupplierId)).ToList();
            }
            if (!Entity.CustomerId.IsNullOrZero())
            {
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Customer").Select(x => x.NoteUsageId).ToList();
                // Customer notes are appended after any supplier notes. For example, one note for
                // each gives a list with the supplier note first.
                notes = notes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && x.IsDeleted ==
                false && x.TableRecordId == Entity.CustomerId)).ToList();
            }
            return notes;
        }

        public void GenerateRollStock()
        {
            // A setting gates the feature. With it off, nothing is queried or written.
            if (DRUtils.GenerateRollStockWithInbound)
            {
                var paperRoll = Domain.ComboBoxItems.ProductGroupProductTypes.PaperRoll;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Runs on the in-memory rows. For each live, unsuspended row, the product
                    // check is a separate query against the database.
                    if(Entity.ProductTransactionRows.Any(x => !x.IsSuspended && !x.IsDeleted && dbContext.Products.Any(y => y.Id == x.ProductId && y.ProductGroup.Material.ProductTypeId == paperRoll)))
                    {
                        // One log entry is written however many paper-roll rows the document has.
                        SyncDataLog.Write(dbContext, Domain.Utilities.DrDataTransferClass.PaperRollStock);
                    }
                }
            }
        }

        public static async Task<string> ExportRecap(int id, string basePath = "")
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var includes = new List<string>();
                // Lazy loading is turned on so the template can walk navigation properties beyond
                // DefaultIncludes.
                dbContext.Configuration.LazyLoadingEnabled = true;
                PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = new DynaInboundProductTransactionModel(id, dbContext, DefaultIncludes)
                };
                var dbPdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "InboundProductTransaction");
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(dbPdfTemplate);
                // The export is awaited inside the using block, so the context stays open until
                // the template has finished reading the document.
                return await Exporter.ExportTask(exporter, pdfTemplateModel, basePath: basePath);
            }
        }

        /// <summary>
        /// The transaction type of inbound returns: the first live inbound type marked as a return;
        /// 0 without one.
        /// </summary>
        public static int ReturnTransactionsTypesId
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int inboundTreatmentId = DynaTransactionTypeModel.InboundTreatmentId;
                    // If several live inbound return types exist, the database order decides which
                    // one is returned.
                    return dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.IsReturn && x.TreatmentId == inboundTreatmentId)
                        .Select(x => x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Creates, as a new document linked to the source one, the document the header handed in
        /// describes: the stored source gets its own values back, the new document takes the
        /// source's live rows, each linked to the row it returns (as the outbound fast return
        /// copies them), and is saved as any inbound document (its number from its counter).
        /// Null when the save fails.
        /// </summary>
        public static async Task<ProductTransaction> CreateDocumentFast(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, int sourceProductTransactionId)
        {
            var entry = dbContext.Entry(productTransaction);
            // ToObject makes an untracked copy of the current values, including unsaved edits,
            // before the tracked entity is reloaded.
            var document = (ProductTransaction)entry.CurrentValues.ToObject();
            if (entry.State == EntityState.Modified || entry.State == EntityState.Unchanged)
            {
                // Reloading puts the tracked source back to its database values, so the edits go
                // only into the copy. An Added entity has no stored values and is not reloaded.
                await entry.ReloadAsync();
            }

            // Id 0 together with a detached copy makes Save insert a new document.
            document.Id = 0;
            document.LinkedProductTransactionId = sourceProductTransactionId;
            int? transactionTypeId = document.TransactionTypeId;
            if (dbContext.TransactionTypes.Any(x => x.Id == transactionTypeId && x.CounterId != null && !x.IsDeleted))
            {
                // The placeholder Save replaces with the counter's next code.
                document.DocumentNumber = "########";
            }

            // The source rows are read with no tracking, so changing their keys does not affect
            // the stored source rows.
            var rows = await dbContext.ProductTransactionRows
                .Where(x => x.ProductTransactionId == sourceProductTransactionId && !x.IsDeleted)
                .AsNoTracking()
                .ToListAsync();
            foreach (var row in rows)
            {
                // The link to the source row is taken before Id is cleared, because Id is the
                // value being linked.
                row.LinkedProductTransactionRowId = row.Id;
                row.Id = 0;
                row.ProductTransactionId = 0;
                // The rows are attached to the new document through the navigation, so Save
                // inserts them together with it.
                row.ProductTransaction = document;
                document.ProductTransactionRows.Add(row);
            }

            // With shouldInitializeEntity false, the copied header keeps its own values. Save is
            // synchronous and runs the full save flow, including pallet movements and interface
            // sync.
            return new DynaInboundProductTransactionModel(document, false).Save(dbContext);
        }

        public static int GetTableId()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is switched off, as only the scalar Id is projected.
                dbContext.Configuration.LazyLoadingEnabled = false;
                // A missing table gives 0.
                int tableId = dbContext.Tables.Where(x => x.EntityName == nameof(ProductTransaction)).Select(x => x.Id).FirstOrDefault();
                return tableId;
            }
        }

        public override IEnumerable<ProductTransaction> GetEntities(System.Linq.Expressions.Expression<Func<ProductTransaction,
            bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = context.ProductTransactions;
                // Each path goes through Include in turn. With no list, only scalar fields and
                // keys are loaded.
                if (defaultIncludes != null)
                {
                    foreach (var property in defaultIncludes)
                    {
                        query = query.Include(property);
                    }
                }
                // The results are materialised with no tracking before the context is disposed.
                // There is no IsDeleted filter, so the predicate alone decides.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductTransaction GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = context.ProductTransactions;
                if (defaultIncludes != null)
                {
                    foreach (var property in defaultIncludes)
                    {
                        query = query.Include(property);
                    }
                }
                // Returns null when no record has the id. Deleted records are returned as well.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
    }
}
