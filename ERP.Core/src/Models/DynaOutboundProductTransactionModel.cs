/*
 * Wraps an outbound product transaction entity for editing and display. Lookups of related records
 * (customer, supplier, deposit, carrier, trip, plant and others) open a short-lived context on the
 * selected connection string on every read, so they always reflect the database rather than
 * anything cached here. Setters for key ids copy that record's defaults into the entity and raise
 * change notifications, and some of them chain: the supplier and customer setters go through
 * CurrencyId, and TripId goes through the cost properties. Pallet movement data loads lazily in a
 * chain: PalletMovementModels feeds ParsedSubjects, and both feed ParsedModelsList. Document
 * numbers come from the table's counter through the SetDocumentNumber overloads or LightSave.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

using System;
using System.Collections.Generic;
using System.Linq;
using ConnectionStringsManager = ERP.Domain.DatabaseContextManager.ConnectionStringsManager;
using System.Data.Entity;
using ERP.Domain.Helpers;
using ERP.Domain.Extensions;
using System.Linq.Expressions;
using ERP.Core.Components.ProductsValues;
using ERP.Domain.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Holds the trip cost between reads. The TransportCost getter fills it from the trip only
        /// while it is null, and its setter overwrites it.
        /// </summary>
        private CustomerModel _customerModel;
        private string _ddtCopy;
        private List<DynaOutboundProductTransactionRowModel> _dynaOutboundProductTransactionRowModels;
        /// <summary>
        /// Caches the joined invoice numbers. An empty or blank value counts as not yet computed,
        /// so a document with no invoiced rows queries again on each read.
        /// </summary>
        private string _invoices;
        private bool _isHolderIsCustomer;
        private bool _shouldSeePrice;
        /// <summary>
        /// Holds the trip's extra cost, filled and used the same way as _transportCost.
        /// </summary>
        private decimal? _transportCost;
        private decimal? _transportExtraCost;

        #endregion

        #region Constructors

        public DynaOutboundProductTransactionModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a new ProductTransaction, so Entity is never null after
        /// this constructor.
        /// </summary>
        public DynaOutboundProductTransactionModel(ProductTransaction entity) : base(entity ?? new ProductTransaction()) { }

        public DynaOutboundProductTransactionModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaOutboundProductTransactionModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// A new entity, when asked, gets the current user, the Editing state and today's
        /// document and issue dates, like an inbound document; with
        /// <paramref name="shouldFillInnerEntities"/> its row models are built at once.
        /// </summary>
        public DynaOutboundProductTransactionModel(ProductTransaction entity, bool shouldInitializeEntity, bool shouldFillInnerEntities) : base(entity ?? new ProductTransaction())
        {
            // Only new entities are touched, so loading an existing document never resets its
            // user, state or dates.
            if (shouldInitializeEntity && Entity.IsNew)
            {
                // Without a session the user id falls back to 0 rather than throwing.
                Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                // The Editing state id is read from the application settings, the same source
                // EditingStateId uses.
                Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
                Entity.DocumentDate = DateTime.Now.Date;
                Entity.IssueDate = DateTime.Now.Date;
                Entity.IssueDateTime = DateTime.Now;
            }
            // The discard reads the property only for the loading its getter performs.
            if (shouldFillInnerEntities)
                _ = DynaOutboundProductTransactionRowModels;
        }

        #endregion

        #region States

        /// <summary>
        /// Each state id is read from the settings on every access rather than stored, so a change
        /// in the settings shows at the next read.
        /// </summary>
        public static int EditingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");

        public static int PrintedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

        public static int SentForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:SentForAccounting");

        public static int WaitingForAccountingStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting");

        public static int AccountedStateId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted");

        #endregion

        #region Lookups

        /// <summary>
        /// The document's customer with its city and series, read untracked; null without one.
        /// </summary>
        public Customer Customer
        {
            get
            {
                // A null or zero CustomerId returns null without opening a database context.
                if (Entity.CustomerId.IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The city's province and the customer series are loaded eagerly because the
                    // context is disposed before the caller uses the result. AsNoTracking keeps
                    // the returned object detached.
                    return dbContext.Customers.Include("City.Province").Include("CustomerSeries")
                        .Where(x => x.Id == Entity.CustomerId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The destination with its city and province, read untracked, or null when DestinationId
        /// is null or zero. Each read queries again.
        /// </summary>
        public Destination Destination
        {
            get
            {
                if (Entity.DestinationId.IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Destinations.Include("City.Province")
                        .Where(x => x.Id == Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Deposit Deposit
        {
            get
            {
                // DepositId is a plain int here, so the cast only lets the same extension be used,
                // and only a zero id returns null.
                if (((int?)Entity.DepositId).IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.Include("City.Province")
                        .Where(x => x.Id == Entity.DepositId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The deposit of the document's holder, or null when none is set. Unlike Deposit, no city
        /// is loaded with it.
        /// </summary>
        public Deposit HolderDeposit
        {
            get
            {
                if (Entity.HolderDepositId.IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }


        /// <summary>
        /// The trip the document travels on, read untracked; null without one.
        /// </summary>
        public Trip Trip
        {
            get
            {
                if (Entity.TripId.IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the document alone, without the work on its rows: a number still to be assigned
        /// ("#######") becomes the counter's next number that no other outbound document of the
        /// year uses. Null when SaveChanges reports -1.
        /// </summary>
        public ProductTransaction LightSave(ErpDatabaseContainer dbContext)
        {
            // Numbering happens before the entity is added, so the assigned number is part of the
            // same SaveChanges.
            if (Entity.DocumentNumber == "#######")
            {
                // The counter and its model are disposed at the end of this block, but they share
                // the caller's context, so any change they make to it is saved by the SaveChanges
                // below.
                using (var counterCopy = CountersViewModel.GetCounter(Table.Id, SessionHandler.GetUser(), dbContext))
                using (var counterModel = GetCounterModel(counterCopy, dbContext))
                {
                    _isDocumentNumberAlreadyUsed(counterModel, dbContext);
                }
            }

            // Only a detached entity is added. One the context already tracks is saved through
            // change tracking, which avoids adding the same document twice.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactions.Add(Entity);
            }

            return dbContext.SaveChanges() == -1 ? null : Entity;
        }

        #endregion

        #region Holder, carrier, state and pallet movements

        private List<DynaOutboundProductTransactionRowModel> _palletMovementProductTransactionRowModels;
        private List<PalletMovementModel> _palletMovementModels;
        private List<PalletMovementModel> _parsedModelsList;
        private List<PalletMovementModel> _parsedPalletMovementByDestination;
        private List<PalletMovementModel> _parsedPalletMovementByProduct;
        private List<SubjectModel> _parsedSubjects;

        /// <summary>
        /// Hides the base class list. A new list is built on every access, so a caller can add to
        /// or remove from it without affecting other callers.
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
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransactionRowPallets)}.{nameof(ProductTransactionRowPallet.Pallet)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.PurchaseOrderRow)}",
                $"{nameof(ProductTransaction.ProductTransactionRows)}.{nameof(ProductTransactionRow.Product)}",
                $"{nameof(ProductTransaction.PalletMovements)}",
                nameof(Plant),
                nameof(ProductTransaction.ProductTransactionContainers)
            };

        /// <summary>
        /// GetValueOrDefault turns a null StateId into 0, so a document without a state matches a
        /// state id only if that setting is 0. The same holds for the other IsStateId checks.
        /// </summary>
        public bool IsStateIdEditing => Entity.StateId.GetValueOrDefault() == EditingStateId;

        public bool IsStateIdSentForAccounting => Entity.StateId.GetValueOrDefault() == SentForAccountingStateId;

        public bool IsStateIdAccounted => Entity.StateId.GetValueOrDefault() == AccountedStateId;

        /// <summary>
        /// The document's state as its label reads in the current language.
        /// </summary>
        public string StateTranslated
        {
            get
            {
                // With no state, the empty string is returned without querying.
                if (Entity.StateId.IsNullOrZero())
                {
                    return string.Empty;
                }

                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only the resource key is selected. An unknown id or a row without a key
                    // yields the empty string instead of a failed lookup.
                    var nameResourceKey = dbContext.ComboBoxItems.Where(x => x.Id == Entity.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault();
                    return string.IsNullOrEmpty(nameResourceKey) ? string.Empty : App.Resources.GetByKey(nameResourceKey);
                }
            }
        }

        /// <summary>
        /// Reading this loads TransactionTypeModel on first use and answers by the type's account
        /// kind.
        /// </summary>
        public bool IsCustomerRelated => TransactionTypeModel.IsAccountTypeIdCustomer;

        public bool IsSupplierRelated => TransactionTypeModel.IsAccountTypeIdSupplier;

        /// <summary>
        /// The supplier with its city and province, read untracked, or null when SupplierId is null
        /// or zero.
        /// </summary>
        public Supplier Supplier
        {
            get
            {
                if (Entity.SupplierId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Suppliers.Include("City.Province").Where(x => x.Id == Entity.SupplierId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Plant Plant
        {
            get
            {
                if (Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Unlike the other lookups, this query has no IsDeleted filter and loads the
                    // plant's chain from city up to country.
                    return dbContext.Plants.Where(x => x.Id == Entity.PlantId).Include(x => x.City.Province.Region.Country).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The customer the document is invoiced to, which can differ from Customer, with its city
        /// and province.
        /// </summary>
        public Customer InvoiceCustomer
        {
            get
            {
                if (Entity.InvoiceCustomerId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Customers.Include("City.Province").Where(x => x.Id == Entity.InvoiceCustomerId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The appearance set on the document, read untracked, or null when none is set.
        /// </summary>
        public Appearance Appearance
        {
            get
            {
                if (Entity.AppearanceId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Appearances.Where(x => x.Id == Entity.AppearanceId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The document's carrier, with the supplier it is.
        /// </summary>
        public Carrier Carrier
        {
            get
            {
                if (Entity.CarrierId.IsNullOrZero())
                {
                    return null;
                }
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The carrier's supplier is included, so SupplierCarrier needs no second
                    // query. There is no IsDeleted filter here.
                    return dbContext.Carriers.Include(x => x.Supplier).Where(x => x.Id == Entity.CarrierId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The supplier that is the document's carrier.
        /// </summary>
        public Supplier SupplierCarrier => Carrier?.Supplier;

        /// <summary>
        /// The address of where the goods go, read as on the inbound document of the same holder.
        /// </summary>
        public string HolderDestinationPointAddressAsync => new DynaInboundProductTransactionModel(Entity, false).HolderDestinationPointAddressAsync;

        /// <summary>
        /// Compares against WaitingForAccountingStateId, with a null state read as 0, like the
        /// other state checks.
        /// </summary>
        public bool IsStateIdWaitingForAccounting => Entity.StateId.GetValueOrDefault() == WaitingForAccountingStateId;

        /// <summary>
        /// The three fields below are set only from outside through the property setter and
        /// SetDocumentDateRange, and they start at their defaults.
        /// </summary>
        private bool _canChangeDocumentDate;
        private DateTime _documentMinDate;
        private DateTime _documentMaxDate;

        /// <summary>
        /// Whether the document date may still be changed, as the edit screen decides it.
        /// </summary>
        public bool CanChangeDocumentDate
        {
            get => _canChangeDocumentDate;
            set
            {
                _canChangeDocumentDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The earliest and latest dates the document date may take.
        /// </summary>
        public DateTime DocumentMinDate => _documentMinDate;

        public DateTime DocumentMaxDate => _documentMaxDate;

        /// <summary>
        /// Both bounds are stored before either notification is raised, so a listener reacting to
        /// one change already sees the other bound updated.
        /// </summary>
        public void SetDocumentDateRange(DateTime minDate, DateTime maxDate)
        {
            _documentMinDate = minDate;
            _documentMaxDate = maxDate;
            NotifyPropertyChanged(nameof(DocumentMinDate));
            NotifyPropertyChanged(nameof(DocumentMaxDate));
        }

        /// <summary>
        /// HolderName and HolderCode pass the values through under names without the Async suffix.
        /// </summary>
        public string HolderName => HolderNameAsync;

        public string HolderCode => HolderCodeAsync;

        /// <summary>
        /// The holder's VAT number: the customer's or the supplier's by the account type.
        /// </summary>
        public string HolderVatNumber
        {
            get
            {
                // The customer branch is checked first, so a type that reports both account kinds
                // shows the customer's number. Each branch runs a lookup query.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                {
                    return Customer?.VatNumber ?? string.Empty;
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                {
                    return Supplier?.VatNumber ?? string.Empty;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The name of where the goods go, read as on the inbound document of the same holder.
        /// </summary>
        public string HolderDestinationPointNameAsync => new DynaInboundProductTransactionModel(Entity, false).HolderDestinationPointNameAsync;

        /// <summary>
        /// The postcode, city and province of where the goods go, read as on the inbound document.
        /// </summary>
        public string HolderDestinationPointLocationAsync => new DynaInboundProductTransactionModel(Entity, false).HolderDestinationPointLocationAsync;

        /// <summary>
        /// Both weights are computed by the helper from the document id on every read.
        /// </summary>
        public decimal GrossWeight => ProductTransactionHelpers.GetGrossWeight(Entity.Id);

        public decimal NetWeight => ProductTransactionHelpers.GetNetWeight(Entity.Id);

        /// <summary>
        /// The document's pallet movement rows.
        /// </summary>
        public List<DynaOutboundProductTransactionRowModel> PalletMovementProductTransactionRowModels
        {
            get
            {
                if (_palletMovementProductTransactionRowModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The rows are listed with ToList before Select because the row model
                        // constructor runs in memory, not in the database query. Only rows flagged
                        // as pallet movements and not deleted are taken.
                        _palletMovementProductTransactionRowModels = dbContext.ProductTransactionRows
                            .Where(x => x.ProductTransactionId == Entity.Id && x.IsPalletMovement && !x.IsDeleted)
                            .AsNoTracking()
                            .ToList()
                            .Select(x => new DynaOutboundProductTransactionRowModel(x))
                            .ToList();
                    }
                }
                return _palletMovementProductTransactionRowModels;
            }
        }

        public List<PalletMovementModel> PalletMovementModels
        {
            get
            {
                if (_palletMovementModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Movements are loaded once and kept. The same model instances are shared
                        // with ParsedSubjects and ParsedModelsList, which filter on IsDeleted
                        // again so that movements flagged deleted after loading are skipped.
                        _palletMovementModels = dbContext.PalletMovements.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).ToList()
                            .Select(x => new PalletMovementModel(x))
                            .ToList();
                    }
                }
                return _palletMovementModels;
            }
        }

        /// <summary>
        /// The subjects of the pallet movements, in the order the movements first name them; the
        /// last one is flagged.
        /// </summary>
        public List<SubjectModel> ParsedSubjects
        {
            get
            {
                if (_parsedSubjects == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _parsedSubjects = new List<SubjectModel>();
                        // Distinct keeps each subject id at its first appearance. For example,
                        // movements naming subjects 7, 3, 7, 5 give the list 7, 3, 5.
                        var subjectIds = PalletMovementModels.Where(x => !x.Entity.IsDeleted).Select(x => x.Entity.SubjectId).Distinct().ToList();
                        var counter = 0;
                        // In the example, counter reaches 3 only on subject 5, so 5 is the one
                        // flagged as last. With no movements the list stays empty and no subject
                        // is flagged.
                        foreach (int id in subjectIds)
                        {
                            counter++;
                            // First throws when a movement names a subject id with no matching
                            // row.
                            var subjectModel = new SubjectModel(dbContext.Subjects.First(x => x.Id == id));
                            if (counter == subjectIds.Count)
                            {
                                subjectModel.IsLastSubject = true;
                            }
                            _parsedSubjects.Add(subjectModel);
                        }
                    }
                }
                return _parsedSubjects;
            }
            // The setter replaces the list with any value, including null. A null value makes the
            // next read build the list again from the movements.
            set
            {
                _parsedSubjects = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// One pallet movement per product and quantity, with the balance of the last subject.
        /// </summary>
        public List<PalletMovementModel> ParsedModelsList
        {
            get
            {
                if (_parsedModelsList == null)
                {
                    _parsedModelsList = new List<PalletMovementModel>();
                    // The anonymous type compares by value, so movements with the same product and
                    // absolute quantity collapse into one. For example, (P1, 10), (P1, 10) and
                    // (P1, 5) give two entries.
                    var movements = PalletMovementModels.Where(x => !x.Entity.IsDeleted)
                        .Select(x => new { ProductId = x.Entity.ProductId, AbsoluteQuantity = x.AbsoluteQuantity }).Distinct();
                    foreach (var movement in movements)
                    {
                        // The first matching movement stands in for its group. Its model is the
                        // cached instance from PalletMovementModels, so the Balance set below also
                        // shows there.
                        var palletMovementModel = PalletMovementModels
                            .First(x => !x.Entity.IsDeleted && x.Entity.ProductId == movement.ProductId && x.AbsoluteQuantity == movement.AbsoluteQuantity);
                        // This runs only when at least one movement exists, so ParsedSubjects has
                        // a flagged last subject and First finds it. Every entry gets its balance
                        // against that same subject.
                        int subjectId = ParsedSubjects.First(x => x.IsLastSubject).Entity.Id;
                        palletMovementModel.Balance = PalletMovementModel.GetBalance(subjectId, palletMovementModel.Entity.ProductId);
                        _parsedModelsList.Add(palletMovementModel);
                    }
                }
                return _parsedModelsList;
            }
        }

        /// <summary>
        /// The two grouped lists below are only stored and announced here. Nothing in this class
        /// fills them.
        /// </summary>
        public List<PalletMovementModel> ParsedPalletMovementByDestination
        {
            get => _parsedPalletMovementByDestination;
            set
            {
                _parsedPalletMovementByDestination = value;
                NotifyPropertyChanged();
            }
        }

        public List<PalletMovementModel> ParsedPalletMovementByProduct
        {
            get => _parsedPalletMovementByProduct;
            set
            {
                _parsedPalletMovementByProduct = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reading this builds ParsedModelsList, and with it the movement and subject queries, on
        /// first use.
        /// </summary>
        public bool HasPalletMovements => ParsedModelsList.Any();

        /// <summary>
        /// Gives the document the next free number of its counter; the caller saves it.
        /// </summary>
        public void SetDocumentNumber()
        {
            // This context is disposed without SaveChanges, so whatever the counter changes
            // through it is not kept by this method. Only the number placed on Entity survives.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            using (var counterCopy = CountersViewModel.GetCounter(Table.Id, SessionHandler.GetUser(), dbContext))
            using (var counterModel = GetCounterModel(counterCopy, dbContext))
            {
                _isDocumentNumberAlreadyUsed(counterModel, dbContext);
            }
        }

        /// <summary>
        /// Gives the document the next free number of its counter, as SetDocumentNumber() does;
        /// with saveCounter the counter's advance is saved at once. False when the document has
        /// no counter or that save fails.
        /// </summary>
        public bool SetDocumentNumber(bool saveCounter)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            using (var counterCopy = CountersViewModel.GetCounter(Table.Id, SessionHandler.GetUser(), dbContext))
            using (var counterModel = GetCounterModel(counterCopy, dbContext))
            {
                // Unlike the parameterless overload, a missing counter model is caught here and
                // reported as false.
                if (counterModel == null)
                {
                    return false;
                }

                _isDocumentNumberAlreadyUsed(counterModel, dbContext);
                // With saveCounter false the result is true without saving. With saveCounter true
                // it is true unless SaveChanges returns -1.
                return !saveCounter || dbContext.SaveChanges() != -1;
            }
        }

        /// <summary>
        /// Gives the document its external number from the counter of the ExternalDocumentNumber
        /// field, as a customer gets its external code; without such a counter the number stays.
        /// </summary>
        public void SetExternalDocumentNumber(ErpDatabaseContainer dbContext)
        {
            // Casting to int? makes FirstOrDefault return null when no field matches, rather than
            // 0, which could be mistaken for an id.
            int? fieldId = dbContext.TableFields.Where(x => x.Name == "ExternalDocumentNumber" && x.TableId == Table.Id).Select(x => (int?)x.Id).FirstOrDefault();
            if (fieldId == null)
            {
                return;
            }

            // The counter is looked up by table and field, with null passed for the user argument.
            CounterModel counterModel = CountersViewModel.GetCounter(Table.Id, fieldId.Value, null, dbContext);
            if (counterModel != null)
            {
                // The id that GetNextAvailableCodeAndId returns through its out parameter is
                // discarded. Only the code is written to the entity.
                Entity.ExternalDocumentNumber = counterModel.GetNextAvailableCodeAndId(out _, baseEntity: Entity);
            }
        }

        #endregion

        #region Add properties

        /// <summary>
        /// Setting a supplier copies its commercial defaults into the document. Clearing it leaves
        /// the values copied earlier in place.
        /// </summary>
        public int? SupplierId
        {
            get => Entity.SupplierId;
            set
            {
                Entity.SupplierId = value;
                if (Entity.SupplierId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no supplier has this id. Its plants are loaded with it
                        // for the plant choice below.
                        var supplier = dbContext.Suppliers
                            .Include(x => x.SupplierPlants)
                            .Where(x => x.Id == Entity.SupplierId)
                            .AsNoTracking()
                            .First();
                        Entity.PaymentMethodId = supplier.PaymentMethodId;
                        Entity.DeadlineId = supplier.DeadlineId;
                        Entity.CarriageTypeId = supplier.CarriageTypeId;
                        Entity.TransportTypeId = supplier.TransportTypeId;
                        // The supplier's second discount becomes the document's first discount,
                        // with 0 when it is null, and the document's second discount is cleared.
                        Entity.Discount1 = supplier.Discount2 ?? 0;
                        Entity.Discount2 = 0;
                        // This goes through the CurrencyId property rather than the entity, so the
                        // exchange rate is refreshed as well.
                        CurrencyId = supplier.CurrencyId;
                        // A default plant that is not deleted wins. Otherwise a supplier with
                        // exactly one plant that is not deleted gets that plant. With two
                        // non-default plants, or none, PlantId is cleared.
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

                        // The holder deposit is taken from the supplier only when the transaction
                        // type has a subcontractor treatment.
                        if(TransactionTypeModel.Entity.SubcontractorTreatmentId.IsNullOrZero() == false)
                        {
                            Entity.HolderDepositId = supplier.DepositId;
                        }
                    }
                }

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Setting a customer copies its payment, sales agent, terms, discount, currency, invoice
        /// customer and destination defaults. Clearing it changes nothing else.
        /// </summary>
        public int? CustomerId
        {
            get => Entity.CustomerId;
            set
            {
                Entity.CustomerId = value;
                if (Entity.CustomerId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = dbContext.Customers
                            .Include(x => x.CustomerDestinations)
                            .Where(x => x.Id == Entity.CustomerId)
                            .AsNoTracking()
                            .FirstOrDefault();
                        Entity.PaymentMethodId = customer.PaymentMethodId;
                        // A sales agent is copied only when it passes the validity check.
                        // Otherwise the document keeps the agent it already had, and the same
                        // holds for the second agent.
                        if (customer.SalesAgentId.IsValidSalesAgent())
                        {
                            Entity.SalesAgentId = customer.SalesAgentId;
                        }
                        if (customer.SalesAgent2Id.IsValidSalesAgent())
                        {
                            Entity.SalesAgent2Id = customer.SalesAgent2Id;
                        }
                        Entity.DeadlineId = customer.DeadlineId;
                        Entity.CarriageTypeId = customer.CarriageTypeId;
                        Entity.TransportTypeId = customer.TransportTypeId;
                        // As for suppliers, the customer's second discount fills the document's
                        // first, and the second discount is reset to 0.
                        Entity.Discount1 = customer.Discount2 ?? 0;
                        Entity.Discount2 = 0;
                        CurrencyId = customer.CurrencyId;
                        Entity.InvoiceCustomerId = customer.InvoiceCustomerId;
                        // The destination follows the same rule as the supplier's plant. For
                        // example, a customer with two destinations that are not deleted and
                        // neither default gets no destination.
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
        /// On a new entity with no appearance, reading this property writes a default into the
        /// entity, so the first read changes the entity.
        /// </summary>
        public int? AppearanceId
        {
            get
            {
                if (Entity.AppearanceId == null && Entity.IsNew)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var appearance = dbContext.Appearances
                            .Where(x => x.IsDefault && !x.IsDeleted)
                            .AsNoTracking()
                            .Select(x => x.Id)
                            .FirstOrDefault();
                        // The Id projection gives 0 when no row matches. So 0 means no default
                        // exists, and the first appearance that is not deleted is tried instead.
                        if (appearance == 0)
                        {
                            appearance = dbContext.Appearances
                                .Where(x => !x.IsDeleted)
                                .AsNoTracking()
                                .Select(x => x.Id)
                                .FirstOrDefault();
                        }
                        // When no appearance is found at all, AppearanceId stays null.
                        if (appearance != 0)
                        {
                            Entity.AppearanceId = appearance;
                        }
                    }
                }
                return Entity.AppearanceId;
            }
            set
            {
                Entity.AppearanceId = value;
                NotifyPropertyChanged();
            }
        }

        public int DepositId
        {
            get => Entity.DepositId;
            set
            {
                Entity.DepositId = value;
                // Deposit is announced as well, so bound views read the lookup again for the new
                // id.
                NotifyPropertyChanged(nameof(Deposit));
                NotifyPropertyChanged();
            }
        }

        public int? CurrencyId
        {

            get => Entity.CurrencyId;
            set
            {
                Entity.CurrencyId = value;
                // Every assignment queries the rates, even when the currency is unchanged.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The most recent rate by date is taken. For example, rates dated on days 1
                    // and 5 give the day 5 value.
                    var exchangeRate = dbContext.ExchangeRates
                            .Where(x => x.IsDeleted == false && x.CurrencyId == Entity.CurrencyId)
                            .OrderByDescending(x => x.Date);
                    if (exchangeRate.Any())
                    {
                        Entity.ExchangeRateValue = exchangeRate.First().ExchangeRateValue;
                    }
                    else
                    {
                        // A currency with no rate that is not deleted gets a rate of 0 rather than
                        // keeping the previous one.
                        Entity.ExchangeRateValue = 0;
                    }
                }
                NotifyPropertyChanged();
            }
        }

        public int? HolderDepositId
        {
            get => Entity.HolderDepositId;
            set
            {
                Entity.HolderDepositId = value;
                // The defaults below apply only when the transaction type's account type is a
                // deposit. For other types only the id is stored.
                if(TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // An existing transport type is kept. Otherwise the default type is used,
                        // and failing that the first type that is not deleted. A result of 0 means
                        // none was found.
                        if (Entity.TransportTypeId.IsNullOrZero())
                        {
                            Entity.TransportTypeId = dbContext.TransportTypes
                                                                .Where(x => x.IsDefault && !x.IsDeleted)
                                                                .Select(x => x.Id)
                                                                .FirstOrDefault();
                        }
                        if (Entity.TransportTypeId.IsNullOrZero())
                        {
                            Entity.TransportTypeId = dbContext.TransportTypes
                                                                .Where(x => !x.IsDeleted)
                                                                .Select(x => x.Id)
                                                                .FirstOrDefault();
                        }

                        // The customer linked to this deposit supplies the payment method,
                        // deadline and destination. When no customer has this deposit, those
                        // fields keep their values.
                        var customer = dbContext.Customers.Include(x=>x.CustomerDestinations).Where(x => x.DepositId == Entity.HolderDepositId).AsNoTracking().FirstOrDefault();
                        if (customer is not null)
                        {
                            // Each field is cleared first and refilled only from a value that is
                            // not zero, so an empty value on the customer empties the document's
                            // field.
                            Entity.PaymentMethodId = null;
                            if (((int?)customer.PaymentMethodId).IsNullOrZero() == false) 
                                Entity.PaymentMethodId = customer.PaymentMethodId;

                            Entity.DeadlineId = null;
                            if (((int?)customer.DeadlineId).IsNullOrZero() == false) 
                                Entity.DeadlineId = customer.DeadlineId;

                            Entity.DestinationId = null;
                            // Only a default destination is taken here. Unlike the CustomerId
                            // setter, a single non-default destination is not used as a fallback.
                            var destinationId = customer.CustomerDestinations.Where(x => x.IsDeleted == false).Where(x => x.IsDefault).Select(x => x.DestinationId).FirstOrDefault();
                            if (((int?)destinationId).IsNullOrZero() == false) 
                                Entity.DestinationId = destinationId;
                        }
                    }
                }
                // HolderDeposit is announced so the lookup is read again for the new deposit.
                NotifyPropertyChanged(nameof(HolderDeposit));
                NotifyPropertyChanged();
            }
        }

        public DateTime DocumentDate
        {
            get => Entity.DocumentDate;
            set
            {
                Entity.DocumentDate = value;
                // Any date on or before ProductsValues.LastDate is moved to the day after it. For
                // example, with LastDate at day D, setting day D or any earlier day stores day
                // D+1, and the comparison includes any time of day on LastDate.
                if(ProductsValues.LastDate >= Entity.DocumentDate)
                {
                    Entity.DocumentDate = ProductsValues.LastDate.AddDays(1);
                }
                NotifyPropertyChanged();
            }
        }

        public int? CarrierId
        {
            get => Entity.CarrierId;
            set
            {
                Entity.CarrierId = value;
                if (Entity.CarrierId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when the carrier is missing or flagged deleted. Its license
                        // plates overwrite whatever the document had.
                        var carrier = dbContext.Carriers.First(x => x.Id == Entity.CarrierId && x.IsDeleted == false);
                        Entity.LicensePlate = carrier.LicensePlate;
                        Entity.TrailerLicensePlate = carrier.TrailerLicensePlate;
                    }
                }
                else
                {
                    // Going through the DriverId property also raises its change notification.
                    DriverId = null;
                }

                NotifyPropertyChanged();
            }
        }

        public int? DriverId
        {
            get => Entity.DriverId;
            set
            {
                Entity.DriverId = value;
                NotifyPropertyChanged();
            }
        }

        public string LicensePlate
        {
            get => Entity.LicensePlate;
            set
            {
                Entity.LicensePlate = value;
                NotifyPropertyChanged();
            }
        }

        public string TrailerLicensePlate
        {
            get => Entity.TrailerLicensePlate;
            set
            {
                Entity.TrailerLicensePlate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Setting a trip copies its carrier, driver, plates and costs onto the document. Clearing
        /// it keeps the values copied earlier.
        /// </summary>
        public int? TripId
        {
            get => Entity.TripId;
            set
            {
                Entity.TripId = value;
                if (Entity.TripId.IsNullOrZero() == false)
                {
                    // When this setting is true, the document keeps its own transport date and
                    // time instead of taking the trip's.
                    var overrideTransportDateTime = AppSettings.GetValue<bool>("Trips.OverrideTransportDateTime");
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var trip = dbContext.Trips
                            .Where(x => x.Id == Entity.TripId && x.IsDeleted == false)
                            .AsNoTracking()
                            .First();
                        // Carrier, driver and plates are written to the entity directly, which
                        // skips the CarrierId setter's lookup. That is why the notifications below
                        // are raised by hand.
                        Entity.CarrierId = trip.CarrierId;
                        if (!overrideTransportDateTime)
                        {
                            TransportDateTime = trip.TransportDateTime;
                        }
                        Entity.DriverId = trip.DriverId;
                        Entity.LicensePlate = trip.LicensePlate;
                        Entity.TrailerLicensePlate = trip.TrailerLicensePlate;
                        // The costs go through their properties, so the trip's update methods run
                        // too, because TripId is already set at this point.
                        TransportCost = trip.TransportCost;
                        TransportExtraCost = trip.ExtraCost;
                    }
                }

                NotifyPropertyChanged(nameof(CarrierId));
                NotifyPropertyChanged(nameof(DriverId));
                NotifyPropertyChanged(nameof(LicensePlate));
                NotifyPropertyChanged(nameof(TrailerLicensePlate));
                NotifyPropertyChanged(nameof(TransportCost));
                NotifyPropertyChanged(nameof(TransportExtraCost));
                NotifyPropertyChanged();
            }
        }

        public decimal? TransportCost
        {
            get
            {
                // A trip whose cost is null leaves the field null, so the trip is queried again on
                // every read until a cost is set.
                if (Entity.TripId.IsNullOrZero() == false && !_transportCost.HasValue)
                {
                    _transportCost = Trip.TransportCost;
                }
                return _transportCost;
            }
            set
            {
                _transportCost = value;
                // With no trip, the value is only kept on this model.
                if (Entity.TripId.IsNullOrZero() == false)
                {
                    UpdateTripTransportCost();
                }
                NotifyPropertyChanged();
            }
        }

        public decimal? TransportExtraCost
        {
            get
            {
                if (Entity.TripId.IsNullOrZero() == false && !_transportExtraCost.HasValue)
                {
                    _transportExtraCost = Trip.ExtraCost;
                }
                return _transportExtraCost;
            }
            set
            {
                _transportExtraCost = value;
                if (Entity.TripId.IsNullOrZero() == false)
                {
                    UpdateTripExtraCost();
                }
                NotifyPropertyChanged();
            }
        }

        public string Invoices
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_invoices))
                {
                    // Reading the row models loads them if they are not loaded yet. Their ids
                    // become an IN list in the invoice query.
                    var selection = DynaOutboundProductTransactionRowModels.Select(x => x.Entity.Id).ToList();
                    var invoicesId = "";
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var invoicesInvoice = dbContext.InvoiceRows
                            .Where(x => !x.IsDeleted && selection.Contains(x.ProductTransactionRowId))
                            .Select(x => x.Invoice.DocumentNumber).ToList();
                        // Distinct keeps each invoice number once, and each number is followed by
                        // a semicolon. For example, rows invoiced in A, A and B give "A;B;".
                        foreach (var item in invoicesInvoice.Distinct())
                        {
                            invoicesId += item + ";";
                        }
                    }

                    // Cutting at the last semicolon drops the trailing separator, so the example
                    // gives "A;B".
                    _invoices = invoicesId.SubstringBeforeLast(';');
                }
                return _invoices;
            }
        }

        /// <summary>
        /// Backing store for the lazily loaded transaction type. RefreshTransactionTypeModel clears
        /// it so the next read loads it again.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel { get; set; }

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The type's children rules are included because the context is disposed
                        // right after loading. The type is loaded by the entity's current
                        // TransactionTypeId.
                        _transactionTypeModel = new DynaTransactionTypeModel(Entity.TransactionTypeId, db, new List<string> { "TransactionTypeChildrenRules" });
                    }
                }
                return _transactionTypeModel;
            }
        }

        /// <summary>
        /// Call this after TransactionTypeId changes. Otherwise the type loaded first, and the
        /// account-type checks based on it, stay in use.
        /// </summary>
        public void RefreshTransactionTypeModel()
        {
            _transactionTypeModel = null;
            NotifyPropertyChanged(nameof(TransactionTypeModel));
        }

        public List<ProductTransactionRowModel> ChangedProductTransactionRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var drDataTransferClass = "LoadingListShipment";
                    // Finds the timestamp of the latest LoadingListShipment sync for this document
                    // whose status name is not Written.
                    var lastSync = dbContext.SyncData.Include(x => x.StatusIdComboBoxItem)
                                                     .Where(x => x.DrDataTransferClass == drDataTransferClass && x.TableRecordId == Entity.Id &&
                                                                 x.StatusIdComboBoxItem.Name != "Written")
                                                     .OrderByDescending(x => x.TimeStamp)
                                                     .Select(x => x.TimeStamp)
                                                     .FirstOrDefault();

                    // Returns rows tied to a delivery and created after that sync, loaded with the
                    // delivery's sales order row and order and sorted by row number. Each read
                    // runs both queries again.
                    return dbContext.ProductTransactionRows.Include(x => x.Delivery)
                                                           .Include(x => x.Delivery.SalesOrderRow)
                                                           .Include(x => x.Delivery.SalesOrderRow.Order)
                                                           .Where(x => x.ProductTransactionId == Entity.Id && x.DeliveryId != null && x.IsDeleted == false && x.CreationDate != null && x.CreationDate > lastSync)
                                                           .OrderBy(x => x.RowNumber)
                                                           .ToList()
                                                           .Select(x => new ProductTransactionRowModel(x))
                                                           .ToList();
                }
            }
        }

        public bool IsDocumentLocked
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The document counts as locked when any lock that is not deleted exists for
                    // this table and record id. Each read queries again.
                    return dbContext.Locks.Any(x =>
                        x.TableId == Table.Id && x.TableRecordId == Entity.Id && x.IsDeleted == false);
                }
            }
        }

        #endregion Add properties
    }
}
