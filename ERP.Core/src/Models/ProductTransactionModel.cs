/*
 * Wraps one ProductTransaction document in a bindable model that screens, printouts and emails
 * read from, and that can delete the document together with its stock effects. Most read-only
 * properties open a short-lived ErpDatabaseContainer and query by Entity.Id. The row grids, pallet
 * flags and deletion instead work on the shared App.DatabaseContext and are persisted by its
 * SaveChanges. The counterpart is chosen by comparing the transaction type's AccountTypeId with
 * customer, supplier, machine and deposit ids read from AppSettings. Deletion first undoes pending
 * tracked changes, then soft-deletes notes, rows and pallet links according to the treatment, and
 * saves once.
 */
using ERP.Core.Components;
using ERP.Core.Components.ProductsValues;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity, Table, NotifyPropertyChanged, Validator and WarningValidator are not declared here
    /// and come from BaseModel. The remaining state below is either a cached lookup or a lazily
    /// built list view model that lives as long as this model.
    /// </summary>
    public class ProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled on the first read of TransactionTypesComboItems and never cleared. The choices
        /// therefore keep reflecting the transaction type the document had at that moment, even if
        /// TransactionTypeId changes later.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems = null;
        /// <summary>
        /// Public backing field of NewTransactionTypeId. It starts at 0, and writing it directly
        /// skips the change notification that the property setter raises.
        /// </summary>
        public int _newTransactionTypeId = 0;
        /// <summary>
        /// Holds the copy label printed on a delivery note. It is null on an ordinary model, and
        /// MakeDdtCopiesFor sets it through DdtCopy to the upper-cased label of each copy.
        /// </summary>
        private string _ddtCopy = null;

        private bool _isChecked;

        /// <summary>
        /// These flags only back the bindable properties near the end of the class, and nothing in
        /// this class reads them. Both order fields start read-only and visible, and the production
        /// order field starts visible.
        /// </summary>
        private bool _isSalesOrderReadOnly = true;
        private bool _isSalesOrderVisible = true;
        private bool _isPurchaseOrderReadOnly = true;
        private bool _isPurchaseOrderVisible = true;
        private bool _isProductionOrderVisible = true;
        private bool _isAdding = false;

        /// <summary>
        /// Caches for SalesAgent and SalesAgent2. A null result is not remembered, so a document
        /// without an agent repeats the query on every read.
        /// </summary>
        SalesAgent _salesAgent;
        SalesAgent _salesAgent2;

        /// <summary>
        /// Editable transport moment behind TransportDateTime, DatePart and TimePart. The entity
        /// constructor seeds it from Entity.TransportDateTime or from the current time, and nothing
        /// in this class copies it back to the entity.
        /// </summary>
        DateTime _transportDateTime;

        /// <summary>
        /// Each list view model below is created on the first access of its property, filtered to
        /// this document, and then reused for the life of this model.
        /// </summary>
        MachinesEditableListViewModel _machinesEditableListViewModel;
        ProductTransactionRowsViewListViewModel _productTransactionRowsViewListViewModel;
        /// <summary>
        /// This field is public besides the property. Reading it directly skips the lazy
        /// construction and the CollectionChanged wiring, so it stays null until the property has
        /// been read once.
        /// </summary>
        public ProductTransactionRowsEditableListViewModel _productTransactionRowsEditableListViewModel;
        ProductTransactionRowsViewListViewModel _palletMovementProductTransactionRowsViewListViewModel;
        ProductTransactionRowsEditableListViewModel _palletMovementProductTransactionRowsEditableListViewModel;
        PalletMovementsEditableListViewModel _palletMovementsEditableListViewModel;
        public List<ProductTransactionRowModel> ChangedProductTransactionRowModels
        {
            get
            {                
                // The context is disposed when the getter returns, so the row models hold entities
                // detached from App.DatabaseContext, and each read repeats both queries.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The class name is a literal that must match the stored
                    // SyncData.DrDataTransferClass values exactly. Sync records are tied to this
                    // document through TableRecordId.
                    var drDataTransferClass = "LoadingListShipment";
                    // The rows counted as changed are those created after the newest
                    // "LoadingListShipment" sync record whose status is not "Written". If there is
                    // no such record, lastSync is DateTime's default, so every row with a creation
                    // date passes.
                    var lastSync = dbContext.SyncData.Include(x => x.StatusIdComboBoxItem).Where(x => x.DrDataTransferClass == drDataTransferClass && x.TableRecordId == Entity.Id && x.StatusIdComboBoxItem.Name != "Written").OrderByDescending(x => x.TimeStamp).Select(x=>x.TimeStamp).FirstOrDefault();
                    // Only rows linked to a delivery are returned. They are ordered by RowNumber
                    // in memory after loading.
                    return dbContext.ProductTransactionRows.Include(x => x.Delivery).Include(x => x.Delivery.SalesOrderRow).Include(x => x.Delivery.SalesOrderRow.Order).Where(x => x.ProductTransactionId == Entity.Id && x.DeliveryId != null &&
                    !x.IsDeleted && x.CreationDate != null && x.CreationDate > lastSync).ToList().OrderBy(x => x.RowNumber).Select(x => new ProductTransactionRowModel(x)).ToList();
                }
            }
        }

        public string FormattedTransportDateTime
        {
            get
            {
                // A missing transport date gives an empty string rather than a formatted default
                // date.
                if (!Entity.TransportDateTime.HasValue)
                {
                    return string.Empty;
                }

                // The sortable format has no time zone and uses a 24-hour clock, so half past two
                // in the afternoon ends in T14:30:00. It reads the entity value, not the editable
                // TransportDateTime of this model.
                return Entity.TransportDateTime.Value.ToString("yyyy-MM-ddTHH:mm:ss");
            }
        }

        public Appearance Appearance
        {
            get
            {
                // Each read runs a new no-tracking query. The result is a detached Appearance, or
                // null when AppearanceId matches nothing, so callers that need it several times
                // should read it once and keep it.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Appearances.Where(x => x.Id == Entity.AppearanceId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Deposit Deposit
        {
            get
            {
                // Same pattern as Appearance: each read returns a new detached Deposit looked up
                // by DepositId, or null when the id matches no deposit.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Deposits.Where(x => x.Id == Entity.DepositId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // Building the list needs Entity.TransactionType loaded, because the filter reads
                // its TreatmentId, AccountTypeId, CounterId and IsUdcHandled.
                if (_transactionTypesComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        // Only live types that share treatment, account type, counter and UDC
                        // handling with the current type are offered, and the current type itself
                        // is left out. Each label is "Code - Description", so code A1 with
                        // description Sales gives "A1 - Sales".
                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == Entity.TransactionType.TreatmentId && x.AccountTypeId == Entity.TransactionType.AccountTypeId && x.CounterId == Entity.TransactionType.CounterId
                        && x.Id != Entity.TransactionTypeId && x.IsUdcHandled == Entity.TransactionType.IsUdcHandled)
                            .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        public int NewTransactionTypeId
        {
            get { return _newTransactionTypeId; }
            set
            {
                // Only the selection is stored and announced here. Nothing in this class copies it
                // to Entity.TransactionTypeId.
                _newTransactionTypeId = value;
                NotifyPropertyChanged();
            }
        }

        public string TransactionTypeDescription
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query goes through the saved document row, so it returns the description
                    // of the stored transaction type. An unsaved change of
                    // Entity.TransactionTypeId shows up only in TransactionTypeDescriptionAsync.
                    return dbContext.ProductTransactions.Include(x => x.TransactionType).Where(x => x.Id == Entity.Id).Select(x => x.TransactionType.Description).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// A new TableModel is built on every read. The as-cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// DocumentDate Property
        /// </summary>
        public DateTime DocumentDate
        {
            get { return Entity.DocumentDate; }
            set
            {
                Entity.DocumentDate = value;
                // A document date on or before ProductsValues.LastDate is moved to the day after
                // it. For example, with LastDate 2020-03-31, a date of 2020-03-15 becomes
                // 2020-04-01.
                if (Components.ProductsValues.ProductsValues.LastDate >= Entity.DocumentDate)
                {
                    Entity.DocumentDate = Components.ProductsValues.ProductsValues.LastDate.AddDays(1);
                }

                // The notification fires after the adjustment, so a bound date picker is refreshed
                // with the shifted date rather than with the one typed in.
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// TripM3 Property
        /// </summary>
        public decimal TripM3
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // TripM3 is computed in memory by ProductTransactionRowModel, so the rows are
                    // materialised with ToList before they are wrapped. DefaultIfEmpty makes a
                    // document without live rows sum to 0.
                    return dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransactionId == Entity.Id).ToList().Select(x => new ProductTransactionRowModel(x)).Select(x => x.TripM3).DefaultIfEmpty().Sum();
                }
            }
        }

        /// <summary>
        /// TripValue Property
        /// </summary>
        public decimal TripValue
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The header is included so that each row model sees its ProductTransaction.
                    // As with TripM3, the sum runs in memory and gives 0 when there are no rows.
                    return dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransactionId == Entity.Id).Include(x => x.ProductTransaction).ToList().Select(x => new ProductTransactionRowModel(x)).Select(x => x.TripValue).DefaultIfEmpty().Sum();
                }
            }
        }

        /// <summary>
        /// ReturnedPallets Property
        /// </summary>
        public decimal ReturnedPallets
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // For inbound documents, only this document's own positive pallet movements
                    // are counted. Duplicates with the same quantity, product and document are
                    // collapsed by Distinct. For example, two identical movements of 10 count as
                    // 10.
                    if (Entity.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        return dbContext.PalletMovements.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted && x.Quantity > 0).Select(x => new { x.Quantity, x.ProductId, x.ProductTransactionId }).Distinct().Select(x => x.Quantity).DefaultIfEmpty().Sum();
                    }

                    // With lazy loading off, only what the queries below select is loaded. No
                    // navigation is fetched behind the scenes.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // The pallet product type id comes from AppSettings. It selects pallet rows by
                    // the material of the product's group.
                    var palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");

                    // For other treatments, documents linked to this one are counted, either
                    // directly or through one intermediate link.
                    var linkedTransactions = dbContext.ProductTransactions.Where(x => (x.LinkedProductTransactionId == Entity.Id || (x.LinkedProductTransaction.LinkedProductTransactionId != null && x.LinkedProductTransaction.LinkedProductTransactionId == Entity.Id)) && !x.IsDeleted).Select(x => x.Id);
                    // Here Distinct runs in memory after ToList, while the inbound branch lets the
                    // database apply it. Both collapse movements that share quantity, product and
                    // document, so two identical movements of 10 on one linked document plus a
                    // movement of 4 on another give 14.
                    var sumPalletMovements = dbContext.PalletMovements.Where(x => linkedTransactions.Contains(x.ProductTransactionId)
                    && !x.IsDeleted && x.Quantity > 0).ToList().Select(x => new { x.Quantity, x.ProductId, x.ProductTransactionId }).Distinct().Select(x => x.Quantity).DefaultIfEmpty().Sum();

                    // This sum runs in the database through the linkedTransactions subquery.
                    // DefaultIfEmpty turns a lack of matching rows into 0.
                    var sumPalletProductTransactionRows = dbContext.ProductTransactionRows.Where(y => linkedTransactions.Contains(y.ProductTransactionId)
                    && !y.IsDeleted && y.Product.ProductGroup.Material.ProductTypeId == palletProductTypeId).Select(x => x.MainQuantity).DefaultIfEmpty().Sum();

                    // One customization also adds the main quantity of pallet-type product rows on
                    // those linked documents.
                    if (CustomizedCode.IsElrorio())
                    {
                        return sumPalletMovements + sumPalletProductTransactionRows;
                    }
                    // Without the customization, only the pallet movements of linked documents
                    // count.
                    return sumPalletMovements;
                }
            }
        }

        /// <summary>
        /// PalletMovementsCount Property
        /// </summary>
        public decimal PalletMovementsCount
        {
            get
            {
                // Inbound documents report no pallet movements here.
                if (Entity.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId)
                {
                    return 0;
                }

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Distinct applies to quantity, product and document together. Two movements
                    // of 5 for the same product count as 5, while movements of 5 and 3 count as 8,
                    // and only positive quantities take part.
                    return dbContext.PalletMovements.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted && x.Quantity > 0).Select(x => new { x.Quantity, x.ProductId, x.ProductTransactionId }).Distinct().Select(x => x.Quantity).DefaultIfEmpty().Sum();
                }
            }
        }

        /// <summary>
        /// IsPalletServiceToReturn Property
        /// </summary>
        public bool IsPalletServiceToReturn
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // The lookup uses the literal combo box and item names. First throws if they
                    // are missing. A pallet service counts as "to return" if it is either of the
                    // two items.
                    var palletServiceCombo = dbContext.ComboBoxes.Where(x => x.Description == "PalletServices").First();

                    var toReturnId = dbContext.ComboBoxItems.Where(x => x.Name == "A Rendere" && x.ComboBoxId == palletServiceCombo.Id).First().Id;
                    var endOfPeriodId = dbContext.ComboBoxItems.Where(x => x.Name == "Fatturazione a Fine Periodo" && x.ComboBoxId == palletServiceCombo.Id).First().Id;

                    // The counterpart decides whose pallet service is checked. A customer document
                    // uses its destination when one is set, else the customer. A supplier document
                    // uses its plant when one is set, else the supplier. Machine and deposit
                    // documents always give false.
                    if (IsCustomerRelated)
                    {
                        if (!Entity.DestinationId.IsNullOrZero())
                        {
                            var destination = dbContext.Destinations.Include(x => x.CustomerDestinations).Include(x => x.PalletServiceIdComboBoxItem).Where(x => x.Id == Entity.DestinationId).FirstOrDefault();

                            // For a destination that falls back to the default, the service of the
                            // destination's first linked customer is used. If there are no
                            // customer links, this throws.
                            if (destination.PalletServiceFallBacksToDefault != null && destination.PalletServiceFallBacksToDefault.Value)
                            {
                                var customerId = destination.CustomerDestinations.FirstOrDefault().CustomerId;
                                var customer = dbContext.Customers.Include(x => x.PalletServiceIdComboBoxItem).Where(x => x.Id == customerId).FirstOrDefault();

                                // An empty or zero pallet service falls through to false, as does
                                // any service other than the two items looked up above.
                                if (!customer.PalletServiceId.IsNullOrZero())
                                {
                                    if (customer.PalletServiceId == toReturnId || customer.PalletServiceId == endOfPeriodId)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                // A destination that does not fall back to the default is judged
                                // only by its own service, even when that service is empty.
                                if (!destination.PalletServiceId.IsNullOrZero())
                                {
                                    if (destination.PalletServiceId == toReturnId || destination.PalletServiceId == endOfPeriodId)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a destination, the customer's own pallet service is checked.
                            var customer2 = dbContext.Customers.Include(x => x.PalletServiceIdComboBoxItem).Where(x => x.Id == Entity.CustomerId).FirstOrDefault();

                            if (!customer2.PalletServiceId.IsNullOrZero())
                            {
                                if (customer2.PalletServiceId == toReturnId || customer2.PalletServiceId == endOfPeriodId)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (IsSupplierRelated)
                    {
                        if (!Entity.PlantId.IsNullOrZero())
                        {
                            // A plant set on the document takes the place of the supplier, with no
                            // fallback to the supplier's service.
                            var plant = dbContext.Plants.Include(x => x.PalletServiceIdComboBoxItem).Where(x => x.Id == Entity.PlantId).FirstOrDefault();

                            if (!plant.PalletServiceId.IsNullOrZero())
                            {
                                if (plant.PalletServiceId == toReturnId || plant.PalletServiceId == endOfPeriodId)
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            var supplier = dbContext.Suppliers.Include(x => x.PalletServiceIdComboBoxItem).Where(x => x.Id == Entity.SupplierId).FirstOrDefault();

                            if (!supplier.PalletServiceId.IsNullOrZero())
                            {
                                if (supplier.PalletServiceId == toReturnId || supplier.PalletServiceId == endOfPeriodId)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }
        }

        public string HolderNameAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // The *Async holder properties all use a fresh context and choose the
                    // counterpart by the account type IDs in AppSettings. First throws when the
                    // referenced holder is missing. Any other account type returns an empty string
                    // or 0.
                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var machineType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    // Unlike IsCustomerRelated and the other non-Async flags, the type is always
                    // read from the database by Entity.TransactionTypeId. It is never taken from
                    // the Entity.TransactionType navigation.
                    var transationType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transationType.AccountTypeId == customerType)
                    {
                        return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Name1;
                    }
                    else if (transationType.AccountTypeId == supplierType)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Name1;
                    }
                    else if (transationType.AccountTypeId == machineType)
                    {
                        // Machines have no Name1, so their Description serves as the name. A
                        // deposit holder is read through HolderDepositId, not DepositId.
                        return dbContext.Machines.Where(x => x.Id == Entity.MachineId).First().Description;
                    }
                    else if (transationType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Description;
                    }

                    return string.Empty;
                }
            }
        }

        public string HolderCodeAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Same branch order and setting keys as HolderNameAsync, returning each
                    // holder's Code instead of its name.
                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var machineType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var transationType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transationType.AccountTypeId == customerType)
                    {
                        return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Code;
                    }
                    else if (transationType.AccountTypeId == supplierType)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Code;
                    }
                    else if (transationType.AccountTypeId == machineType)
                    {
                        return dbContext.Machines.Where(x => x.Id == Entity.MachineId).First().Code;
                    }
                    else if (transationType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Code;
                    }

                    return string.Empty;
                }
            }
        }

        public string HolderAddressAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // HolderAddressAsync has no machine branch, so a machine document falls
                    // through to the empty string.
                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var transationType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transationType.AccountTypeId == customerType)
                    {
                        return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Address;
                    }
                    else if (transationType.AccountTypeId == supplierType)
                    {
                        return dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Address;
                    }
                    else if (transationType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Address;
                    }

                    return string.Empty;
                }
            }
        }

        public string HolderLocationAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var city = string.Empty;
                    var province = string.Empty;
                    var cap = string.Empty;

                    var transactionType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transactionType.AccountTypeId == customerType)
                    {
                        // City and Province are included because lazy loading is off. Without
                        // them, the null checks below would always choose the empty strings.
                        var customer = dbContext.Customers.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.CustomerId).First();
                        city = customer.City != null ? customer.City.Name : string.Empty;
                        province = customer.City != null && customer.City.Province != null ? customer.City.Province.Code : string.Empty;
                        cap = customer.Cap;

                        // The location is formatted as "CAP City (PROV)". For example, "20100
                        // Milano (MI)". Missing parts leave blanks, as in " ()".
                        return cap + " " + city + " (" + province + ")";
                    }
                    else if (transactionType.AccountTypeId == supplierType)
                    {
                        var supplier = dbContext.Suppliers.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.SupplierId).First();
                        city = supplier.City != null ? supplier.City.Name : string.Empty;
                        province = supplier.City != null && supplier.City.Province != null ? supplier.City.Province.Code : string.Empty;
                        cap = supplier.Cap;

                        return cap + " " + city + " (" + province + ")";
                    }
                    else if (transactionType.AccountTypeId == depositType)
                    {
                        // The deposit branch reads the holder deposit into its own locals but
                        // builds the same CAP, city and province text.
                        var deposit = dbContext.Deposits.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.HolderDepositId).First();
                        city = deposit.City != null ? deposit.City.Name : string.Empty;
                        var province1 = deposit.City != null && deposit.City.Province != null ? deposit.City.Province.Code : string.Empty;
                        var cap1 = deposit.Cap;

                        return cap1 + " " + city + " (" + province1 + ")";
                    }

                    return string.Empty;
                }
            }
        }

        public virtual string HolderDestinationPointNameAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var transactionType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transactionType.AccountTypeId == customerType)
                    {
                        // For customers, the destination's name wins when DestinationId is set,
                        // and the customer's Name1 is used otherwise. Suppliers follow the same
                        // rule with the plant.
                        return !Entity.DestinationId.IsNullOrZero() ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Name1 : dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Name1;
                    }
                    else if (transactionType.AccountTypeId == supplierType)
                    {
                        return !Entity.PlantId.IsNullOrZero() ? dbContext.Plants.Where(x => x.Id == Entity.PlantId).First().Name1 : dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Name1;
                    }
                    else if (transactionType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Description;
                    }

                    return string.Empty;
                }
            }
        }

        public decimal HolderDestinationDistanceAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var transactionType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transactionType.AccountTypeId == customerType)
                    {
                        // A null distance becomes 0 without any fallback. A destination with no
                        // distance gives 0 even when its customer has one.
                        return !Entity.DestinationId.IsNullOrZero() ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Distance ?? 0 : dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Distance ?? 0;
                    }
                    else if (transactionType.AccountTypeId == supplierType)
                    {
                        return !Entity.PlantId.IsNullOrZero() ? dbContext.Plants.Where(x => x.Id == Entity.PlantId).First().Distance ?? 0 : dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Distance ?? 0;
                    }
                    else if (transactionType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Distance ?? 0;
                    }

                    return 0;
                }
            }
        }

        public string HolderDestinationPointAddressAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var transactionType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transactionType.AccountTypeId == customerType)
                    {
                        // The destination or plant address comes first, then the customer or
                        // supplier address, with the same precedence as the name and distance
                        // getters.
                        return !Entity.DestinationId.IsNullOrZero() ? dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).First().Address : dbContext.Customers.Where(x => x.Id == Entity.CustomerId).First().Address;
                    }
                    else if (transactionType.AccountTypeId == supplierType)
                    {
                        return !Entity.PlantId.IsNullOrZero() ? dbContext.Plants.Where(x => x.Id == Entity.PlantId).First().Address : dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Address;
                    }
                    else if (transactionType.AccountTypeId == depositType)
                    {
                        return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Address;
                    }

                    return string.Empty;
                }
            }
        }

        public string HolderDestinationPointLocationAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    var customerType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
                    var supplierType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
                    var depositType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

                    var city = string.Empty;
                    var province = string.Empty;
                    var cap = string.Empty;

                    var transactionType = dbContext.TransactionTypes.AsNoTracking().Where(x => x.Id == Entity.TransactionTypeId).First();
                    if (transactionType.AccountTypeId == customerType)
                    {
                        // The customer is loaded even when a destination is found and used.
                        var customer = dbContext.Customers.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.CustomerId).First();
                        // If the destination exists, its location is used. Otherwise the
                        // customer's location is used.
                        var destination = dbContext.Destinations.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.DestinationId).FirstOrDefault();
                        // A null or zero DestinationId matches no destination row, so the
                        // customer's location is used in that case too.
                        if (destination != null)
                        {
                            city = destination.City != null ? destination.City.Name : string.Empty;
                            province = destination.City != null && destination.City.Province != null ? destination.City.Province.Code : string.Empty;
                            cap = destination.Cap;
                        }
                        else
                        {
                            city = customer.City != null ? customer.City.Name : string.Empty;
                            province = customer.City != null && customer.City.Province != null ? customer.City.Province.Code : string.Empty;
                            cap = customer.Cap;
                        }
                        return cap + " " + city + " (" + province + ")";
                    }
                    else if (transactionType.AccountTypeId == supplierType)
                    {
                        var supplier = dbContext.Suppliers.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.SupplierId).First();
                        // The plant follows the same rule as the destination. When no plant
                        // matches, the supplier's location is used.
                        var plant = dbContext.Plants.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.PlantId).FirstOrDefault();
                        if (plant != null)
                        {
                            city = plant.City != null ? plant.City.Name : string.Empty;
                            province = plant.City != null && plant.City.Province != null ? plant.City.Province.Code : string.Empty;
                            cap = plant.Cap;
                        }
                        else
                        {
                            city = supplier.City != null ? supplier.City.Name : string.Empty;
                            province = supplier.City != null && supplier.City.Province != null ? supplier.City.Province.Code : string.Empty;
                            cap = supplier.Cap;
                        }

                        return cap + " " + city + " (" + province + ")";
                    }
                    else if (transactionType.AccountTypeId == depositType)
                    {
                        var deposit = dbContext.Deposits.Include(x => x.City).Include(x => x.City.Province).Where(x => x.Id == Entity.HolderDepositId).First();
                        city = deposit.City != null ? deposit.City.Name : string.Empty;
                        var province1 = deposit.City != null && deposit.City.Province != null ? deposit.City.Province.Code : string.Empty;
                        var cap1 = deposit.Cap;

                        return cap1 + " " + city + " (" + province1 + ")";
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// TransactionTypeDescriptionAsync Property
        /// </summary>
        public string TransactionTypeDescriptionAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Reads by the in-memory Entity.TransactionTypeId, so an unsaved type change
                    // is already reflected. TransactionTypeDescription, in contrast, reads the
                    // stored document.
                    return dbContext.TransactionTypes.Where(x => x.Id == Entity.TransactionTypeId).First().Description;
                }
            }
        }

        /// <summary>
        /// IsTransfer Property
        /// </summary>
        public bool IsTransfer
        {
            // A document counts as a transfer exactly when its account type is the deposit one,
            // which is the same test as IsDepositRelated.
            get { return GetTransactionType(Entity).AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit"); }
        }

        /// <summary>
        /// DdtCopy Property
        /// </summary>
        public string DdtCopy
        {
            get { return _ddtCopy; }
            set
            {
                _ddtCopy = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// IsChecked Property
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsAdding
        {
            get { return _isAdding; }
            set
            {
                _isAdding = value;
                NotifyPropertyChanged();
            }
        }
        public SalesAgent SalesAgent
        {
            get
            {
                // The agent is fetched with a short-lived context and kept. A later change of
                // Entity.SalesAgentId does not refresh an agent that is already cached.
                if (_salesAgent == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        {
                            _salesAgent = dbContext.SalesAgents.Where(x => x.Id == Entity.SalesAgentId).FirstOrDefault();
                        }
                    }
                }
                return _salesAgent;
            }
        }

        public SalesAgent SalesAgent2
        {
            get
            {
                // Same caching as SalesAgent, keyed by SalesAgent2Id.
                if (_salesAgent2 == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        {
                            _salesAgent2 = dbContext.SalesAgents.Where(x => x.Id == Entity.SalesAgent2Id).FirstOrDefault();
                        }
                    }
                }
                return _salesAgent2;
            }
        }

        /// <summary>
        /// A plain flag set by callers. Nothing in this class reads it.
        /// </summary>
        public bool ShouldSeePrice { get; set; }
        /// <summary>
        /// IsCustomerRelated Property
        /// </summary>
        public bool IsCustomerRelated
        {
            get
            {
                // GetTransactionType queries the database whenever the Entity.TransactionType
                // navigation is not loaded. The Holder* getters test these flags one after
                // another, so they may run one lookup per flag: a deposit document without the
                // navigation loaded costs four type queries before its value is read.
                return GetTransactionType(Entity).AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
            }
        }

        /// <summary>
        /// IsSupplierRelated Property
        /// </summary>
        public bool IsSupplierRelated
        {
            get { return GetTransactionType(Entity).AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier"); }
        }

        /// <summary>
        /// IsMachineRelated Property
        /// </summary>
        public bool IsMachineRelated
        {
            get { return GetTransactionType(Entity).AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine"); }
        }

        /// <summary>
        /// IsDepositRelated Property
        /// </summary>
        public bool IsDepositRelated
        {
            get { return GetTransactionType(Entity).AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit"); }
        }

        /// <summary>
        /// HolderDestinationPointName Property
        /// </summary>
        public virtual string HolderDestinationPointName
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        // No destination gives an empty name. The customer's own name is available
                        // in HolderName.
                        if (Entity.DestinationId.IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        // GetDestination is called twice here, and each call queries the database.
                        return GetDestination(Entity).Name1 + "\n" + GetDestination(Entity).Name2;
                    }
                    else if (IsSupplierRelated)
                    {
                        if (Entity.PlantId.IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        // Only the plant's Name1 is returned, without the second name line used
                        // for destinations.
                        return GetPlant(Entity, true).Name1;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        // The guard checks DepositId, while GetHolderDeposit then looks up
                        // HolderDepositId.
                        if (((int?)Entity.DepositId).IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        // For deposit documents, the holder deposit's Code serves as the point
                        // name.
                        return GetHolderDeposit(Entity, true).Code;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderDestinationDistance Property
        /// </summary>
        public virtual decimal HolderDestinationDistance
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        // Without a destination, the customer's own distance is used, with null
                        // read as 0.
                        if (Entity.DestinationId.IsNullOrZero())
                        {
                            return GetCustomer(Entity).Distance ?? 0;
                        }

                        return GetDestination(Entity).Distance ?? 0;
                    }
                    else if (IsSupplierRelated)
                    {
                        // Unlike the customer branch, a supplier document without a plant reports
                        // 0 instead of the supplier's distance.
                        if (Entity.PlantId.IsNullOrZero())
                        {
                            return 0;
                        }

                        return GetPlant(Entity).Distance ?? 0;
                    }
                    else if (IsMachineRelated)
                    {
                        // Machine and deposit documents carry no distance in this getter.
                        return 0;
                    }
                    else if (IsDepositRelated)
                    {
                        return 0;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// HolderDestinationPointAddress Property
        /// </summary>
        public virtual string HolderDestinationPointAddress
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        // Customer documents without a destination and supplier documents without
                        // a plant give an empty address. HolderAddress holds the counterpart's own
                        // address.
                        if (Entity.DestinationId.IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        return GetDestination(Entity).Address;
                    }
                    else if (IsSupplierRelated)
                    {
                        if (Entity.PlantId.IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        return GetPlant(Entity, true).Address;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        if (((int?)Entity.DepositId).IsNullOrZero())
                        {
                            return string.Empty;
                        }

                        return GetHolderDeposit(Entity, true).Address;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderDestinationPointLocation Property
        /// </summary>
        public virtual string HolderDestinationPointLocation
        {
            get
            {
                if (Entity != null)
                {
                    // A customer document without a destination fails this test and is none of the
                    // later types either, so the result is an empty string. The same holds for a
                    // supplier document without a plant.
                    if (IsCustomerRelated && !Entity.DestinationId.IsNullOrZero())
                    {
                        var destination = GetDestination(Entity, true);
                        var city = destination.City != null ? destination.City.Name : string.Empty;
                        var province = destination.City != null && destination.City.Province != null ? destination.City.Province.Code : string.Empty;

                        // The text is the CAP, the city name and the province code in brackets. A
                        // CAP of 12345 in city X of province PR gives "12345 X (PR)".
                        return destination?.Cap + " " + city + " (" + province + ")";
                    }
                    else if (IsSupplierRelated && !Entity.PlantId.IsNullOrZero())
                    {
                        var plant = GetPlant(Entity, true);
                        var city = plant.City != null ? plant.City.Name : string.Empty;
                        var province = plant.City != null && plant.City.Province != null ? plant.City.Province.Code : string.Empty;

                        return plant?.Cap + " " + city + " (" + province + ")";
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        // The deposit branch has no id check. It loads the holder deposit together
                        // with its city and province.
                        var deposit = GetHolderDeposit(Entity, true);
                        var city = deposit.City != null ? deposit.City.Name : string.Empty;
                        var province = deposit.City != null && deposit.City.Province != null ? deposit.City.Province.Code : string.Empty;

                        return deposit?.Cap + " " + city + " (" + province + ")";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderCode Property
        /// </summary>
        public virtual string HolderCode
        {
            get
            {
                if (Entity != null)
                {
                    // Each branch reads the holder through a Get* helper. The helper reuses a
                    // loaded navigation and otherwise queries by the matching id.
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).Code;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).Code;
                    }
                    else if (IsMachineRelated)
                    {
                        // The machine branch returns the machine's Code. HolderName uses the
                        // Description instead.
                        return GetMachine(Entity).Code;
                    }
                    else if (IsDepositRelated)
                    {
                        return GetHolderDeposit(Entity).Code;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderName Property
        /// </summary>
        public virtual string HolderName
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).Name1;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).Name1;
                    }
                    else if (IsMachineRelated)
                    {
                        return GetMachine(Entity).Description;
                    }
                    else if (IsDepositRelated)
                    {
                        return GetHolderDeposit(Entity).Description;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderVatNumber Property
        /// </summary>
        public virtual string HolderVatNumber
        {
            get
            {
                if (Entity != null)
                {
                    // Only customers and suppliers supply a VAT number, e-mail, fax or phone in
                    // these getters. Machine and deposit documents always get an empty string.
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).VatNumber;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).VatNumber;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderAddress Property
        /// </summary>
        public virtual string HolderAddress
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        // Deposits have an address here, machines do not.
                        return GetCustomer(Entity).Address;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).Address;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        return GetHolderDeposit(Entity).Address;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderEmail Property
        /// </summary>
        public virtual string HolderEmail
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).Email;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).Email;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderLocation Property
        /// </summary>
        public virtual string HolderLocation
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        // With shouldLoadCity, GetCustomer includes City and Province when it has
                        // to query. A customer already loaded on the navigation has its City
                        // reloaded from the shared context instead.
                        var customer = GetCustomer(Entity, true);
                        if (customer.City != null)
                        {
                            // Without a province, the location is only "CAP City". Without a city,
                            // it is only the CAP, or "" if the CAP is null.
                            return customer.City.Province != null ? customer.Cap + " " + customer.City.Name + " (" + customer.City.Province.Code + ")" : customer.Cap + " " + customer.City.Name;
                        }

                        return customer.Cap ?? "";
                    }
                    else if (IsSupplierRelated)
                    {
                        var supplier = GetSupplier(Entity, true);
                        if (supplier.City != null)
                        {
                            return supplier.City.Province != null ? supplier.Cap + " " + supplier.City.Name + " (" + supplier.City.Province.Code + ")" : supplier.Cap + " " + supplier.City.Name;
                        }

                        return supplier.Cap ?? "";
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        var deposit = GetHolderDeposit(Entity, true);
                        if (deposit.City != null)
                        {
                            return deposit.City.Province != null ? deposit.Cap + " " + deposit.City.Name + " (" + deposit.City.Province.Code + ")" : deposit.Cap + " " + deposit.City.Name;
                        }

                        return deposit.Cap ?? "";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderFaxNumber Property
        /// </summary>
        public virtual string HolderFaxNumber
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).FaxNumber;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).FaxNumber;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// HolderPhoneNumber Property
        /// </summary>
        public virtual string HolderPhoneNumber
        {
            get
            {
                if (Entity != null)
                {
                    if (IsCustomerRelated)
                    {
                        return GetCustomer(Entity).PhoneNumber;
                    }
                    else if (IsSupplierRelated)
                    {
                        return GetSupplier(Entity).PhoneNumber;
                    }
                    else if (IsMachineRelated)
                    {
                        return string.Empty;
                    }
                    else if (IsDepositRelated)
                    {
                        return string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        public DateTime DateTimeNow
        {
            get
            {
                // Evaluated on each read, so a printout bound to it shows the time of rendering,
                // not the time the document was loaded.
                return DateTime.Now;
            }
        }

        public string CarrierPhoneNumber
        {
            get
            {
                // Missing navigation properties are loaded into the shared context. If the carrier
                // has no phone number, the phone number of its linked supplier is used.
                if (!Entity.CarrierId.IsNullOrZero())
                {
                    if (Entity.Carrier == null)
                    {
                        // Assigning the loaded carrier to the navigation lets later reads reuse it
                        // without querying. The carrier comes from the shared context and stays
                        // tracked there.
                        Entity.Carrier = App.DatabaseContext.Carriers.Where(x => x.Id == Entity.CarrierId).First();
                    }

                    if (!string.IsNullOrEmpty(Entity.Carrier.PhoneNumber)) { return Entity.Carrier.PhoneNumber; }

                    if (Entity.Carrier.SupplierId.IsNullOrZero()) { return string.Empty; }

                    // The supplier is loaded the same way, and only when the carrier has a
                    // SupplierId and its Supplier navigation is empty.
                    if (Entity.Carrier.Supplier == null) { Entity.Carrier.Supplier = App.DatabaseContext.Suppliers.Where(x => x.Id == Entity.Carrier.SupplierId).First(); }

                    return Entity.Carrier.Supplier.PhoneNumber;

                }

                return string.Empty;
            }
        }

        public string TransportDateString
        {
            get
            {
                DateTime? _ = TransportDateTime;

                // In a custom format string, "/" is replaced by the current culture's date
                // separator. The output is the day, month and four-digit year joined by that
                // separator.
                return TransportDateTime.ToString("dd/MM/yyyy");
            }
        }

        public string TransportTimeString
        {
            get
            {
                DateTime? _ = TransportDateTime;

                // HH gives a 24-hour clock with a leading zero, so 9:05 in the evening becomes
                // 21:05. The ":" is the culture's time separator.
                return TransportDateTime.ToString("HH:mm");
            }
        }

        public decimal Discount1
        {
            get
            {
                // A missing discount reads as 0. DiscountString, in contrast, formats the nullable
                // values directly.
                return Entity.Discount1 ?? 0;
            }
        }

        public decimal Discount2
        {
            get
            {
                return Entity.Discount2 ?? 0;
            }
        }

        public string DiscountString
        {
            get
            {
                // When both discounts are null, the comparison is false, so the output is "0.00% +
                // 0.00%" with empty values.
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0) { return ""; }
                else
                {
                    // N2 uses the current culture, so in an English culture discounts of 10 and 5
                    // give "10.00% + 5.00%". A null discount prints as an empty value in front of
                    // its percent sign.
                    return string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
                }
            }
        }

        public string FullName
        {
            get
            {
                // Each part is trimmed, then null or empty parts are dropped before joining with "
                // - ". A document number " 15 " with an empty holder code and holder name N gives
                // "15 - <short date> - N", with the date in the current culture's short pattern.
                // The holder parts may query the database.
                string[] components = new[]
                {
                    Entity.DocumentNumber?.Trim(),
                    Entity.DocumentDate.ToString("d")?.Trim(),
                    HolderCode?.Trim(),
                    HolderName?.Trim()
                };

                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        public string DocumentNumberAndDocumentDate
        {
            get
            {
                string[] components = new[]
                {
                    Entity.DocumentNumber?.Trim(),
                    Entity.DocumentDate.ToString("d")?.Trim()
                };

                // Same joining rule without the holder parts, so no holder lookups are made.
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        public string PriceTitleString
        {
            get
            {
                var priceValue = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // The label comes from the application's resource strings, under the customer row
                // price key.
                var price = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label");

                // A PriceManagement setting of 1000 means prices are per thousand units, so the
                // header gets " x 1000".
                if (priceValue == 1000)
                {
                    return price + " x 1000";
                }

                return price;

            }
        }

        public bool HasRows
        {
            get
            {
                // Unlike the other row getters, which query, this one reads the in-memory
                // collection. Rows added through the row grid count before they are saved, and
                // rows flagged IsDeleted do not count.
                return Entity.ProductTransactionRows.Any(x => !x.IsDeleted);
            }
        }

        public string PrintedBy
        {
            get
            {
                // The author is the document's UserId. Its authentication entity supplies the
                // personal information string; failing that, the plain user name is used, and
                // failing both, an empty string.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);

                if (authenticationEntity == null) { var user = SessionHandler.GetUser(Entity.UserId); if (user != null) { return user.Username; } return ""; }

                return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
            }
        }

        public List<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Header and product are included before the context is disposed, because the
                    // detached row models cannot load them later. Edits made to these models are
                    // not tracked by App.DatabaseContext.
                    return dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted)
                        .Include(x => x.ProductTransaction)
                        .Include(x => x.Product)
                        .ToList()
                        .Select(x => new ProductTransactionRowModel(x))
                        .ToList();
                }
            }
        }

        /// <summary>
        /// A row with a UdcNumber counts that many pallets. Otherwise its non-deleted pallet links
        /// are counted. Pallet-movement rows are never counted.
        /// </summary>
        public int PalletNumber
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int numPallets = 0;
                    // The query is enumerated inside the using block. A row with UdcNumber 3 adds
                    // 3, and a row with UdcNumber 0 and two live pallet links adds 2, for a total
                    // of 5.
                    var rows = dbContext.ProductTransactionRows
                        .Where(x => x.ProductTransactionId == Entity.Id && !x.IsPalletMovement && !x.IsDeleted)
                        .Include(x => x.ProductTransactionRowPallets);

                    foreach (var row in rows)
                    {
                        if (row.UdcNumber == 0)
                        {
                            if (row.ProductTransactionRowPallets.Any(x => !x.IsDeleted))
                            {
                                var numPalletsInUdc = row.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Count();
                                numPallets += numPalletsInUdc;
                            }
                        }
                        else
                        {
                            numPallets += row.UdcNumber;
                        }
                    }

                    return numPallets;
                }
            }
        }

        /// <summary>
        /// A KG row adds its quantity directly. Other rows add quantity × ConaiWeight / 1000, using
        /// the row's ConaiWeight or else the product's. Each row also adds the tare: the weight of
        /// the pallet type from the last routing step, times the row's pallet links. For example,
        /// 500 units × 20 / 1000 = 10, plus 2 pallets × 25 = 60.
        /// </summary>
        public decimal GrossWeight
        {
            get
            {
                decimal grossWeight = 0;
                // Rows and pallet links are read from the shared App.DatabaseContext, so the BOM,
                // product and measure unit navigations used below are reached through it.
                var rows = App.DatabaseContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && x.IsDeleted == false);

                foreach (var row in rows)
                {
                    var pallets = App.DatabaseContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == row.Id && x.IsDeleted == false);

                    // Only the first live BOM of the product supplies the tare. A product without
                    // one adds no pallet weight.
                    var bom = row.Product.Boms.FirstOrDefault(x => !x.IsDeleted);
                    decimal weight = 0;

                    if (bom != null)
                    {
                        var routings = bom.BomComponents.Where(x => x.BomRouting != null && x.BomRouting.Machine != null && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence).ToList();
                        var palletTypeId = 0;

                        if (routings.Count > 0)
                        {
                            // The pallet type of the machine-bound step with the highest Sequence
                            // is used. With no such steps, or with a null PalletTypeId, the id
                            // stays 0, no pallet type matches, and the tare is 0.
                            palletTypeId = routings.Last().BomRouting.PalletTypeId ?? 0;
                        }

                        var bomm = new BomModel(bom);
                        var palletType = App.DatabaseContext.PalletTypes.FirstOrDefault(x => x.Id == palletTypeId);
                        if (palletType != null)
                        {
                            weight = (palletType.PalletWeight ?? 0) * pallets.Count();
                        }
                    }
                    // The measure unit is loaded only when the navigation is empty, so that the
                    // code comparison below has a unit to read.
                    if (row.MainMeasureUnit == null) { row.MainMeasureUnit = App.DatabaseContext.MeasureUnits.FirstOrDefault(x => x.Id == row.MainMeasureUnitId); }

                    if (row.MainMeasureUnit.Code == "KG")
                    {
                        // This branch assumes MainMeasureUnit resolves. A missing unit id throws
                        // here.
                        grossWeight += row.MainQuantity + weight;
                    }
                    else if (!row.ConaiWeight.IsNullOrZero())
                    {
                        // ConaiWeight is taken per thousand units. For example, 2000 units with a
                        // ConaiWeight of 15 weigh 30 before the tare is added.
                        grossWeight += (row.MainQuantity * (row.ConaiWeight ?? 0) / 1000) + weight;
                    }
                    else
                    {
                        grossWeight += (row.MainQuantity * (row.Product.ConaiWeight ?? 0) / 1000) + weight;
                    }
                }

                return grossWeight;
            }
        }

        public decimal GrossWeightSum
        {
            get
            {
                decimal grossWeight = 0;
                var rows = App.DatabaseContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && x.IsDeleted == false);
                foreach (var row in rows)
                {
                    // ProductTransactionRowModel works out each row's GrossWeight. The model is
                    // disposed right after its value is added.
                    var palletModel = new ProductTransactionRowModel(row);
                    grossWeight += palletModel.GrossWeight;

                    palletModel.Dispose();
                    palletModel = null;
                }
                return grossWeight;
            }
        }

        /// <summary>
        /// The first non-deleted row by RowNumber is taken.
        /// A document with no rows passes null to the row model.
        /// </summary>
        public ProductTransactionRowModel FirstProductTransactionRowModel
        {
            get
            {
                // Each read runs the query again on the shared context and builds a new model.
                var productTransactionRow = App.DatabaseContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).OrderBy(x => x.RowNumber).FirstOrDefault();
                return new ProductTransactionRowModel(productTransactionRow);
            }
        }

        public ProductionOrderRow FirstProductTransactionRowProductionOrderRow
        {
            get
            {
                // FirstProductTransactionRowModel is evaluated twice in this getter, once for the
                // check and once inside the query, so the first row is looked up twice.
                if (!FirstProductTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    // Order.Customer and Product are included so that OrderCustomer and
                    // OrderProductModel can read them from the returned row.
                    var productionOrderRow = App.DatabaseContext.ProductionOrderRows.Include(x => x.Order.Customer).Include(x => x.Product).FirstOrDefault(x => x.Id == FirstProductTransactionRowModel.Entity.ProductionOrderRowId);
                    return productionOrderRow;
                }
                return null;
            }
        }

        public ProductionOrderRowModel FirstProductTransactionRowProductionOrderRowModel
        {
            get
            {
                if (!FirstProductTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    // Unlike the entity getter above, no navigations are included here.
                    var productionOrderRow = App.DatabaseContext.ProductionOrderRows.FirstOrDefault(x => x.Id == FirstProductTransactionRowModel.Entity.ProductionOrderRowId);
                    return new ProductionOrderRowModel(productionOrderRow);
                }
                return null;
            }
        }

        public ProductionOrderRowModel FirstProductTransactionRowProductionOrderRowModelAsync
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).OrderBy(x => x.RowNumber).FirstOrDefault();
                    if (productTransactionRow != null)
                    {
                        // Reservation rows are loaded with their product, group and material
                        // because the context is disposed before the model is used. A first row
                        // without a production order row passes null to the model.
                        var productionOrderRow = dbContext.ProductionOrderRows.Include(x => x.ReservationRows).Include(x => x.ReservationRows.Select(y => y.Product)).Include(x => x.ReservationRows.Select(y => y.Product).Select(y => y.ProductGroup)).Include(x => x.ReservationRows.Select(y => y.Product).Select(y => y.ProductGroup).Select(y => y.Material)).Where(x => x.Id == productTransactionRow.ProductionOrderRowId).FirstOrDefault();
                        return new ProductionOrderRowModel(productionOrderRow);
                    }
                    return null;
                }
            }
        }

        public Customer OrderCustomer
        {
            get
            {
                // FirstProductTransactionRowProductionOrderRow is null when the first row has no
                // production order row, so this getter needs one to exist.
                return FirstProductTransactionRowProductionOrderRow.Order.Customer;
            }
        }

        public ProductModel OrderProductModel
        {
            get
            {
                // Reads the product included by FirstProductTransactionRowProductionOrderRow,
                // which likewise must not be null here.
                var product = FirstProductTransactionRowProductionOrderRow.Product;
                return new ProductModel(product);
            }
        }

        public string OrderProductModelDimensions
        {
            get
            {
                // Product runs a new query each time it is read, so this getter hits the database
                // up to four times.
                if (Product != null)
                {
                    if (!Product.Dimension1.IsNullOrZero() || !Product.Dimension2.IsNullOrZero())
                    {
                        // Both dimensions are shown when at least one of them is non-zero. For
                        // example, 100 and 50 give "100 x 50".
                        var concat = string.Format("{0} x {1}", Product.Dimension1, Product.Dimension2);
                        return concat;
                    }
                }

                return string.Empty;
            }
        }

        public Product Product
        {

            get
            {
                // The product comes from the first live row by RowNumber. That row model is built
                // twice, once for the check and once inside the query.
                if (!(FirstProductTransactionRowModel.Entity.ProductId).IsNullOrZero())
                {
                    var product = App.DatabaseContext.Products.FirstOrDefault(x => x.Id == FirstProductTransactionRowModel.Entity.ProductId);
                    return product;
                }
                return null;
            }

        }

        public string FirstSupplierModelFullName
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).OrderBy(x => x.RowNumber).FirstOrDefault();
                    if (productTransactionRow != null)
                    {
                        // The product is read in the short-lived context and handed to
                        // ProductModel, whose FirstSupplierModel supplies the name.
                        // FirstSupplierModel is read a second time for the return value.
                        var product = dbContext.Products.Where(X => X.Id == productTransactionRow.ProductId).FirstOrDefault();
                        if (product != null)
                        {
                            ProductModel productModel = new ProductModel(product);
                            SupplierModel supplier = productModel.FirstSupplierModel;
                            if (supplier != null)
                            {
                                return productModel.FirstSupplierModel.FullName;
                            }
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// TransportDateTime Property
        /// </summary>
        public DateTime TransportDateTime
        {
            get { return _transportDateTime; }
            set
            {
                // Setting the same value raises nothing. A real change also announces DatePart and
                // TimePart, because both are views of this value.
                if (_transportDateTime != value)
                {
                    _transportDateTime = value;
                    NotifyPropertyChanged();

                    NotifyPropertyChanged("DatePart");
                    NotifyPropertyChanged("TimePart");
                }
            }
        }

        /// <summary>
        /// DatePart Property
        /// </summary>
        public DateTime DatePart
        {
            get { return TransportDateTime; }
            set
            {
                // The date is replaced and the time of day kept. A transport set for 14:30 with a
                // new calendar day selected becomes that day at 14:30, and milliseconds are
                // dropped.
                TransportDateTime = new DateTime(value.Year, value.Month, value.Day, TransportDateTime.Hour, TransportDateTime.Minute, TransportDateTime.Second);
            }
        }

        /// <summary>
        /// TimePart Property
        /// </summary>
        public DateTime TimePart
        {
            get { return TransportDateTime; }
            set
            {
                // The time of day is replaced and the date kept. Picking 06:15 keeps the current
                // day and sets the time to 06:15:00.
                TransportDateTime = new DateTime(TransportDateTime.Year, TransportDateTime.Month, TransportDateTime.Day, value.Hour, value.Minute, value.Second);
            }
        }
        /// <summary>
        /// TotalQuantity Property
        /// </summary>
        public decimal TotalQuantity
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // MainQuantity is summed across all live rows whatever their measure unit, so
                    // kilograms and pieces are added together as plain numbers.
                    return dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted).ToList().Select(x => x.MainQuantity).DefaultIfEmpty().Sum();
                }
            }
        }

        /// <summary>
        /// The recap shows the line totals, then the row discounts, then the header discounts in
        /// cascade. The second discount is applied to what remains after the first. For example,
        /// 1000 with a row discount of 100 leaves 900. A 10% header discount then gives 90, and 5%
        /// of the remaining 810 gives 40.50, for a final 769.50. Any failure, such as a missing
        /// product or unit, returns a fixed error message instead.
        /// </summary>
        public string RowsRecap
        {
            get
            {
                try
                {
                    decimal rowsDiscount = 0;
                    decimal total = 0;
                    // The header discounts are rounded to whole numbers for display only. The
                    // computation below uses the unrounded values.
                    string toReturn = string.Format("Sconto Testata: {0}% + {1}%\n\n", Math.Round(Entity.Discount1 ?? 0, 0), Math.Round(Entity.Discount2 ?? 0, 0));
                    // The rows come from the editable grid, which is built on first use. Unsaved
                    // rows in the grid are therefore included, and pallet-movement rows are not.
                    foreach (ProductTransactionRowModel row in ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        // The product and the invoice unit are read with a new context for each
                        // row.
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Product product = dbContext.Products.Include(x => x.ProductGroup).Where(x => x.Id == row.Entity.ProductId).AsNoTracking().FirstOrDefault();
                            MeasureUnit measureUnit = dbContext.MeasureUnits.Where(x => x.Id == row.Entity.InvoiceMeasureUnitId).AsNoTracking().FirstOrDefault();

                            // Each line shows RowNumber plus one, the product group and code, the
                            // invoice unit and quantity, the unit price, the gross line amount,
                            // the two row discounts and the row model's Amount.
                            toReturn += string.Format("Riga {0} - {1} {2} - {3} {4} : Prezzo: {5} - Importo: {6} - Sconti: {7}% + {8}% - Importo Scontato: {9}\n",
                            row.Entity.RowNumber + 1,
                            product.ProductGroup.Description ?? "",
                            product.Code ?? "",
                            measureUnit.Code ?? "",
                            Math.Round(row.Entity.InvoiceQuantity ?? 0, 2),
                            Math.Round(row.Entity.InvoiceValuePerUnit ?? 0, 2),
                            Math.Round(((row.Entity.InvoiceQuantity != null && row.Entity.InvoiceValuePerUnit != null) ? (row.Entity.InvoiceQuantity * row.Entity.InvoiceValuePerUnit) : (default)) ?? 0, 2),
                            Math.Round(row.Entity.Discount1 ?? 0, 0),
                            Math.Round(row.Entity.Discount2 ?? 0, 0),
                            row.Amount
                            );

                            // DiscountValue.Value throws for null, which is handled by the catch
                            // below.
                            rowsDiscount += row.DiscountValue.Value;
                            // A row missing its quantity or its price adds 0 to the gross total.
                            total += ((row.Entity.InvoiceQuantity != null && row.Entity.InvoiceValuePerUnit != null) ? (row.Entity.InvoiceQuantity * row.Entity.InvoiceValuePerUnit) : (default)) ?? 0;
                        }
                    }

                    toReturn += string.Format("\nTotale: {0}\n", Math.Round(total, 2));
                    toReturn += string.Format("\nSconti Riga: {0}\n", Math.Round(rowsDiscount, 2));
                    toReturn += string.Format("Importo Scontato: {0}\n", Math.Round(total - rowsDiscount, 2));
                    decimal totalDiscount = 0;

                    if (Entity.Discount1 != null && Entity.Discount1 != 0)
                    {
                        // The first header discount applies to the total left after the row
                        // discounts.
                        totalDiscount += ((total - rowsDiscount) / 100) * (Entity.Discount1 ?? 0);
                    }

                    if (Entity.Discount2 != null && Entity.Discount2 != 0)
                    {
                        totalDiscount += (((total - rowsDiscount) - ((total - rowsDiscount) / 100 * (Entity.Discount1 ?? 0))) / 100) * (Entity.Discount2 ?? 0);
                    }

                    toReturn += string.Format("\nSconti Testata: {0}\n", Math.Round(totalDiscount, 2));
                    toReturn += string.Format("Importo Scontato: {0}\n", Math.Round(total - rowsDiscount - totalDiscount, 2));

                    return toReturn;
                }
                catch (Exception)
                {
                    return "Impossibile calcolare il riepilogo righe";
                }
            }
        }

        /// <summary>
        /// MachinesEditableListViewModel Property
        /// </summary>
        public MachinesEditableListViewModel MachinesEditableListViewModel
        {
            get
            {
                if (_machinesEditableListViewModel == null)
                {
                    _machinesEditableListViewModel = new MachinesEditableListViewModel();
                    // The machine list is ordered by Code.
                    _machinesEditableListViewModel.Paginator.QueryBuilder.DefaultOrderAscExpressions.Add(x => x.Code);

                    var externalMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
                    _machinesEditableListViewModel.BuildList(_machinesEditableListViewModel.ModelBuilder);
                }

                return _machinesEditableListViewModel;
            }

            // A value set here replaces the list without rebuilding it.
            set { _machinesEditableListViewModel = value; }
        }

        /// <summary>
        /// ProductTransactionRowsViewListViewModel Property
        /// </summary>
        public ProductTransactionRowsViewListViewModel ProductTransactionRowsViewListViewModel
        {
            get
            {
                if (_productTransactionRowsViewListViewModel == null)
                {
                    _productTransactionRowsViewListViewModel = new ProductTransactionRowsViewListViewModel();
                    // The lambda captures this model, so Entity.Id is read each time the query
                    // runs rather than when the filter is added. Pallet-movement rows are left to
                    // the pallet-movement lists.
                    _productTransactionRowsViewListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransactionId == Entity.Id);
                    _productTransactionRowsViewListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsPalletMovement);
                    // The list keeps a reference back to this model.
                    _productTransactionRowsViewListViewModel.Model = this;
                    _productTransactionRowsViewListViewModel.BuildList(_productTransactionRowsViewListViewModel.ModelBuilder);
                }

                return _productTransactionRowsViewListViewModel;
            }
        }

        /// <summary>
        /// ProductTransactionRowsEditableListViewModel Property
        /// </summary>
        public ProductTransactionRowsEditableListViewModel ProductTransactionRowsEditableListViewModel
        {
            get
            {
                if (_productTransactionRowsEditableListViewModel == null)
                {
                    // The editable list receives this model at construction, and the same two
                    // filters as the view list apply.
                    _productTransactionRowsEditableListViewModel = new ProductTransactionRowsEditableListViewModel(this);
                    _productTransactionRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransactionId == Entity.Id);
                    _productTransactionRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsPalletMovement);
                    _productTransactionRowsEditableListViewModel.BuildList(_productTransactionRowsEditableListViewModel.ModelBuilder);

                    // Rows added in the grid are attached to this document and to the shared
                    // context. Removed rows are only detached if they were never saved.
                    _productTransactionRowsEditableListViewModel.ModelsList.CollectionChanged += (sender, e) =>
                    {
                        if (e.Action == NotifyCollectionChangedAction.Add)
                        {
                            foreach (ProductTransactionRowModel newItemModel in e.NewItems)
                            {
                                var newItemEntity = newItemModel.Entity;

                                // Both the key and the navigation are set, so the row is linked
                                // even while the header is new and its Id is still 0. Adding it to
                                // the shared context marks it Added for the next SaveChanges.
                                newItemEntity.ProductTransactionId = Entity.Id;
                                newItemEntity.ProductTransaction = Entity;

                                Entity.ProductTransactionRows.Add(newItemEntity);
                                App.DatabaseContext.ProductTransactionRows.Add(newItemEntity);
                            }

                            // Announcing Entity makes bindings that read through it refresh after
                            // rows are added.
                            NotifyPropertyChanged("Entity");
                        }

                        if (e.Action == NotifyCollectionChangedAction.Remove)
                        {
                            foreach (ProductTransactionRowModel oldItemModel in e.OldItems)
                            {
                                // Rows that already exist in the database stay attached to the
                                // header and to the context when they are removed from the grid.
                                // Removal from the grid alone does not delete them.
                                if (oldItemModel.Entity.IsNew)
                                {
                                    Entity.ProductTransactionRows.Remove(oldItemModel.Entity);
                                    App.DatabaseContext.Entry(oldItemModel.Entity).State = System.Data.Entity.EntityState.Detached;
                                }
                            }
                        }
                    };
                }

                return _productTransactionRowsEditableListViewModel;
            }
        }

        /// <summary>
        /// PalletMovementProductTransactionRowsViewListViewModel Property
        /// </summary>
        public ProductTransactionRowsViewListViewModel PalletMovementProductTransactionRowsViewListViewModel
        {
            get
            {
                if (_palletMovementProductTransactionRowsViewListViewModel == null)
                {
                    _palletMovementProductTransactionRowsViewListViewModel = new ProductTransactionRowsViewListViewModel();
                    _palletMovementProductTransactionRowsViewListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransactionId == Entity.Id);
                    _palletMovementProductTransactionRowsViewListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsPalletMovement);
                    _palletMovementProductTransactionRowsViewListViewModel.Model = this;
                    _palletMovementProductTransactionRowsViewListViewModel.BuildList(_palletMovementProductTransactionRowsViewListViewModel.ModelBuilder);
                }

                return _palletMovementProductTransactionRowsViewListViewModel;
            }
        }

        /// <summary>
        /// PalletMovementProductTransactionRowsEditableListViewModel Property
        /// </summary>
        public ProductTransactionRowsEditableListViewModel PalletMovementProductTransactionRowsEditableListViewModel
        {
            get
            {
                if (_palletMovementProductTransactionRowsEditableListViewModel == null)
                {
                    _palletMovementProductTransactionRowsEditableListViewModel = new ProductTransactionRowsEditableListViewModel(this);
                    _palletMovementProductTransactionRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransactionId == Entity.Id);
                    _palletMovementProductTransactionRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsPalletMovement);
                    // Marks this list as the pallet-movement grid. The filters above select only
                    // IsPalletMovement rows.
                    _palletMovementProductTransactionRowsEditableListViewModel.IsPalletMovement = true;
                    _palletMovementProductTransactionRowsEditableListViewModel.BuildList(_palletMovementProductTransactionRowsEditableListViewModel.ModelBuilder);

                    _palletMovementProductTransactionRowsEditableListViewModel.ModelsList.CollectionChanged += (sender, e) =>
                    {
                        if (e.Action == NotifyCollectionChangedAction.Add)
                        {
                            foreach (ProductTransactionRowModel newItemModel in e.NewItems)
                            {
                                var newItemEntity = newItemModel.Entity;

                                // New pallet-movement rows are attached the same way as ordinary
                                // rows, but no Entity notification follows.
                                newItemEntity.ProductTransactionId = Entity.Id;
                                newItemEntity.ProductTransaction = Entity;

                                Entity.ProductTransactionRows.Add(newItemEntity);
                                App.DatabaseContext.ProductTransactionRows.Add(newItemEntity);
                            }
                        }

                        if (e.Action == NotifyCollectionChangedAction.Remove)
                        {
                            foreach (ProductTransactionRowModel oldItemModel in e.OldItems)
                            {
                                // Unlike the main grid, new rows are recognised by Id 0 and are
                                // only removed from the header collection. Their entry in the
                                // shared context stays as it was.
                                if (oldItemModel.Entity.Id == 0)
                                {
                                    Entity.ProductTransactionRows.Remove(oldItemModel.Entity);
                                }
                            }
                        }
                    };
                }

                return _palletMovementProductTransactionRowsEditableListViewModel;
            }
        }

        public PalletMovementsEditableListViewModel PalletMovementsEditableListViewModel
        {
            get
            {
                if (_palletMovementsEditableListViewModel == null)
                {
                    _palletMovementsEditableListViewModel = new PalletMovementsEditableListViewModel();
                    // The back reference is set before BuildList, so the list already knows its
                    // document while it builds.
                    _palletMovementsEditableListViewModel.ProductTransactionModel = this;
                    _palletMovementsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransactionId == Entity.Id);
                    _palletMovementsEditableListViewModel.BuildList(_palletMovementsEditableListViewModel.ModelBuilder);
                }

                return _palletMovementsEditableListViewModel;
            }
        }

        /// <summary>
        /// NewPallets Property
        /// </summary>
        public IEnumerable<ProductTransactionRowPalletModel> NewPallets
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The candidates are only pallets created by this document's inbound rows that
                    // have been neither printed nor downloaded.
                    IEnumerable<Pallet> query = dbContext.Pallets
                        .Include(x => x.InboundProductTransactionRow)
                        .Include(x => x.InboundProductTransactionRow.Product)
                        .Include(x => x.InboundProductTransactionRow.ProductTransaction)
                        .Include(x => x.FatherPallet)
                        .Include(x => x.FatherPallet.ChildrenPallets)
                        .Where(x => x.InboundProductTransactionRow.ProductTransactionId == Entity.Id && x.HasBeenPrinted == false && x.HasBeenDownloaded == false);

                    // For transfers, pallets that have a father are replaced by all of that
                    // father's children, so the whole group is printed together. IsTransfer is
                    // evaluated for each pallet.
                    var childrenQuery = query.Where(pallet => IsTransfer && pallet.FatherPallet != null);
                    var fromFatherQuery = childrenQuery.SelectMany(pallet => pallet.FatherPallet.ChildrenPallets);

                    // Because query is typed as IEnumerable, the following Where, SelectMany,
                    // Except and Union run in memory, and each enumeration reruns the SQL. The
                    // tracking context hands back the same Pallet instance for a row each time, so
                    // the set operators see one object per pallet. Siblings reached through the
                    // father are not filtered by the printed or downloaded flags.
                    var defaultPallets = query.Except(childrenQuery);
                    // If pallet A has father F with children A, B and C, the result holds A, B and
                    // C once each, plus every matching pallet without a father.
                    var toReturn = fromFatherQuery.Union(defaultPallets);

                    // The pallet models are created lazily. Each enumeration calls
                    // GetInboundProductTransactionId again.
                    return toReturn.ToList().Select(pallet => new ProductTransactionRowPalletModel(new ProductTransactionRowPallet
                    {
                        Pallet = pallet,
                        PalletId = pallet.Id,
                        ProductTransactionRowId = PalletModel.GetInboundProductTransactionId(pallet.Id)
                    }));
                }
            }
        }

        public bool IsSalesOrderReadOnly
        {
            get { return _isSalesOrderReadOnly; }
            set
            {
                _isSalesOrderReadOnly = value;
                NotifyPropertyChanged();
            }
        }
        public bool IsSalesOrderVisible
        {
            get { return _isSalesOrderVisible; }
            set
            {
                _isSalesOrderVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsPurchaseOrderReadOnly
        {
            get { return _isPurchaseOrderReadOnly; }
            set
            {
                _isPurchaseOrderReadOnly = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsPurchaseOrderVisible
        {
            get { return _isPurchaseOrderVisible; }
            set
            {
                _isPurchaseOrderVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsProductionOrderVisible
        {
            get { return _isProductionOrderVisible; }
            set
            {
                _isProductionOrderVisible = value;
                NotifyPropertyChanged();
            }
        }
        private DynaTransactionTypeModel _transactionTypeModel { get; set; }
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The type model is built once and cached. A later change of
                        // Entity.TransactionTypeId does not rebuild it.
                        _transactionTypeModel = new DynaTransactionTypeModel(Entity.TransactionTypeId, dbContext);
                    }
                }

                return _transactionTypeModel;
            }
        }

        public string DialogHostIdentifier = "";
        /// <summary>
        /// This constructor does not seed TransportDateTime, which stays DateTime.MinValue, and it
        /// hooks no entity events, unlike the entity constructor below.
        /// </summary>
        public ProductTransactionModel()
        { }

        /// <summary>
        /// The documents of the transaction type change report: the live documents of the type,
        /// dated in the period (an open bound takes all, the end day counts whole).
        /// </summary>
        public static IQueryable<ProductTransaction> WhereTransactionTypeChangeReport(IQueryable<ProductTransaction> documents, int transactionTypeId, DateTime? startDate, DateTime? endDate)
        {
            documents = documents.Where(x => !x.IsDeleted && x.TransactionTypeId == transactionTypeId);
            if (startDate.HasValue)
            {
                // The start is cut to midnight, so a start at 10:00 still includes documents from
                // the beginning of that day.
                var from = startDate.Value.Date;
                documents = documents.Where(x => x.DocumentDate >= from);
            }
            if (endDate.HasValue)
            {
                // The end becomes an exclusive bound at the next midnight. An end date at 15:00
                // still includes documents up to the last moment of that day.
                var to = endDate.Value.Date.AddDays(1);
                documents = documents.Where(x => x.DocumentDate < to);
            }
            return documents;
        }

        /// <summary>
        /// Moves the documents to the transaction type; deleted ones and those already of it stay
        /// as they are. Returns how many moved; nothing is saved.
        /// </summary>
        public static int ChangeTransactionType(IEnumerable<ProductTransaction> documents, int transactionTypeId)
        {
            int changed = 0;
            // The filter runs lazily as the loop advances, so each document is tested just before
            // it is changed. For three documents where one is deleted and one already has the
            // type, the result is 1.
            foreach (var document in documents.Where(x => !x.IsDeleted && x.TransactionTypeId != transactionTypeId))
            {
                document.TransactionTypeId = transactionTypeId;
                // UpdatedAt is stamped with local time.
                document.UpdatedAt = DateTime.Now;
                changed++;
            }
            return changed;
        }

        /// <summary>
        /// This constructor and the next pass the id and context to BaseModel. They skip the
        /// TransportDateTime seeding and the event hooks done by the entity constructor.
        /// </summary>
        public ProductTransactionModel(int productTransactionId, ErpDatabaseContainer dbContext) : base(productTransactionId, dbContext)
        { }

        public ProductTransactionModel(int productTransactionId, ErpDatabaseContainer dbContext, List<string> includes) : base(productTransactionId, dbContext, includes)
        { }

        /// <summary>
        /// The transport date falls back to the current time. Property changes and row changes are
        /// hooked so the currency rate and HasRows stay current.
        /// </summary>
        public ProductTransactionModel(ProductTransaction entity = null) : base(entity ?? new ProductTransaction())
        {
            // The TransportDateTime setter runs here, so its notifications fire during
            // construction unless the value is DateTime.MinValue.
            TransportDateTime = Entity.TransportDateTime.HasValue ? Entity.TransportDateTime.Value : DateTime.Now;
            Entity.PropertyChanged += OnEntityPropertyChanged;
            // Any add to or remove from the row collection refreshes HasRows.
            Entity.ProductTransactionRows.CollectionChanged += (sender, e) => { NotifyPropertyChanged("HasRows"); };
        }

        public override ProductTransaction GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = dbContext.ProductTransactions;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        // Include paths are strings, so each one must name a navigation path of
                        // ProductTransaction.
                        query = query.Include(defaultInclude);
                    }
                }

                // AsNoTracking returns a detached entity, or null when the id does not exist.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductTransaction> GetEntities(Expression<Func<ProductTransaction, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = dbContext.ProductTransactions;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                // ToList materialises the results before the context is disposed, so callers can
                // enumerate them afterwards.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // The context passed in is not used. Deletion always runs on the shared
            // App.DatabaseContext, by Entity.Id.
            return Delete(Entity.Id, App.DatabaseContext);
        }

        /// <summary>
        /// Deletes the document by soft-deleting it. Before that, every pending change in the
        /// shared App.DatabaseContext is undone so the final SaveChanges writes only this deletion.
        /// Added entries are detached, Deleted ones go back to Unchanged, and Modified ones are
        /// reset to their original values. This also discards unsaved edits that other screens have
        /// made on the same context.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The change tracker is snapshotted with ToList because the loop changes entry states
            // while it walks them.
            var entries = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();
            foreach (var entry in entries)
            {
                switch (entry.State)
                {
                    case System.Data.Entity.EntityState.Added:
                        entry.State = System.Data.Entity.EntityState.Detached;
                        break;

                    case System.Data.Entity.EntityState.Deleted:
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;

                    case System.Data.Entity.EntityState.Modified:
                        // The original values must be copied back before the state is set to
                        // Unchanged. Otherwise the in-memory entity keeps the edited values even
                        // though EF no longer treats them as changed.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = System.Data.Entity.EntityState.Unchanged;
                        break;

                    default:
                        break;
                }
            }

            //remove associated notes
            var notes = App.DatabaseContext.Notes.Where(x => x.NoteUsage.EntityName == this.Table.EntityName && x.TableRecordId == Entity.Id);
            // The document's own notes are matched by this model's table entity name and flagged
            // deleted.
            foreach (var note in notes)
            {
                note.IsDeleted = true;
            }

            // First throws if no table named "ProductTransactions Rows" exists. The looked-up id
            // is not used further in this method.
            var productTransactionRowsTable = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First();

            var productTransactionRowsTableId = productTransactionRowsTable.Id;

            //remove associated notes
            foreach (var productTransactionRow in Entity.ProductTransactionRows)
            {
                // Row notes are matched by the literal entity name "ProductTransactionRow", not
                // through the table lookup above.
                var notesOfRows = App.DatabaseContext.Notes.Where(x => x.NoteUsage.EntityName == "ProductTransactionRow" && x.TableRecordId == productTransactionRow.Id);
                foreach (var note in notesOfRows)
                {
                    note.IsDeleted = true;
                }
            }

            // The treatment is read from the shared context by Entity.TransactionTypeId.
            var transactionType = App.DatabaseContext.TransactionTypes.Where(x => x.Id == Entity.TransactionTypeId).First();

            // The deletion path depends on the treatment. Inbound releases the pallets that were
            // created. Outbound to a deposit moves the pallets back to the source deposit. Other
            // outbound documents release the unloaded pallets. Transformation decides for each row
            // by the sign of its quantity.
            if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
            {
                // Inbound deletion goes through the parameterless DeleteLoadCase, which also
                // reopens closed purchase order rows.
                DeleteLoadCase();
            }
            else if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
            {
                // This reads the navigation property Entity.TransactionType rather than the
                // transactionType just loaded, so that property must already be loaded here.
                if (Entity.TransactionType.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit"))
                {
                    // For a deposit transfer, DeleteTransferCase also flags the document deleted
                    // itself.
                    DeleteTransferCase();
                }
                else
                {
                    DeleteUnloadCase();
                }
            }
            else if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation"))
            {
                // Pallets and their outbound rows are included so that both undo paths can work on
                // them without lazy loads.
                var productTransactionRows = App.DatabaseContext.ProductTransactionRows
                    .Include(x => x.ProductTransactionRowPallets)
                    .Include(x => x.ProductTransactionRowPallets.Select(y => y.Pallet))
                    .Include(x => x.ProductTransactionRowPallets.Select(y => y.Pallet).Select(y => y.OutboundProductTransactionRow))
                    .Where(x => x.ProductTransactionId == Entity.Id && !x.IsDeleted);

                foreach (var productTransactionRow in productTransactionRows)
                {
                    // In a transformation, a row with a positive quantity produced stock and is
                    // undone like a load. A row with a zero or negative quantity consumed stock
                    // and is undone like an unload.
                    if (productTransactionRow.MainQuantity > 0)
                    {
                        DeleteLoadCase(productTransactionRow);
                    }
                    else
                    {
                        DeleteUnloadCase(productTransactionRow);
                    }
                }
            }

            // Deleting is only a flag. The row, pallet and movement changes above are all
            // persisted by the single SaveChanges below.
            Entity.IsDeleted = true;

            // Pallet movements are soft-deleted whatever their current state, including ones
            // already marked deleted.
            App.DatabaseContext.PalletMovements.Where(x => x.ProductTransactionId == Entity.Id).ToList().ForEach(x => x.IsDeleted = true);
            // The method returns true whenever SaveChanges completes. Any exception goes to the
            // caller.
            App.DatabaseContext.SaveChanges();
            return true;
        }

        /// <summary>
        /// Undoing a load removes the pallets it created. Both the pallet and its link to the row
        /// are flagged as deleted. The row's ProductTransactionRowPallets and each Pallet must be
        /// loaded.
        /// </summary>
        public void DeleteLoadCase(ProductTransactionRow productTransactionRow)
        {
            foreach (var pallet in productTransactionRow.ProductTransactionRowPallets)
            {
                pallet.Pallet.IsDeleted = true;
                pallet.IsDeleted = true;
            }

            // The row itself is flagged after its pallets.
            productTransactionRow.IsDeleted = true;
        }

        /// <summary>
        /// After each row is undone, a closed purchase order row is reopened, but only for inbound
        /// documents. The treatment is queried again for every qualifying row.
        /// </summary>
        public void DeleteLoadCase()
        {
            // Iterates the document's in-memory row collection, so the rows must be reachable
            // through Entity.ProductTransactionRows.
            foreach (var row in Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                DeleteLoadCase(row);

                if (row.IsClosed && !row.PurchaseOrderRowId.IsNullOrZero())
                {
                    if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
                    {
                        // The purchase order row is fetched from the shared context, so the
                        // reopening is saved by Delete's SaveChanges.
                        App.DatabaseContext.PurchaseOrderRows.First(x => x.Id == (row.PurchaseOrderRowId ?? 0)).IsClosed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Undoing an unload puts the pallets back in stock. Their outbound link is cleared and
        /// HasBeenDownloaded is reset, while the pallet itself stays alive.
        /// </summary>
        public void DeleteUnloadCase(ProductTransactionRow productTransactionRow)
        {
            foreach (var pallet in productTransactionRow.ProductTransactionRowPallets)
            {
                // Both the navigation and the key are cleared, so that they agree when the context
                // saves.
                pallet.Pallet.OutboundProductTransactionRow = null;
                pallet.Pallet.OutboundProductTransactionRowId = null;
                pallet.Pallet.HasBeenDownloaded = false;
                pallet.IsDeleted = true;
            }

            productTransactionRow.IsDeleted = true;
        }

        /// <summary>
        /// After each row is undone, the sales order row behind a closed delivery is reopened, but
        /// only for outbound documents. Delivery.SalesOrderRow must be reachable through the shared
        /// context.
        /// </summary>
        public void DeleteUnloadCase()
        {
            foreach (var row in Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                DeleteUnloadCase(row);

                if (row.IsClosed && !row.DeliveryId.IsNullOrZero())
                {
                    if (App.DatabaseContext.TransactionTypes.First(x => x.Id == Entity.TransactionTypeId).TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
                    {
                        // The delivery and its sales order row come from the shared context. It is
                        // the sales order row that is reopened, not the delivery.
                        App.DatabaseContext.Deliveries.First(x => x.Id == (row.DeliveryId ?? 0)).SalesOrderRow.IsClosed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Undoing a transfer returns each pallet to the source deposit (Entity.DepositId). The
        /// pallet is placed at the deposit's default inbound location. If no default is set, it
        /// goes to the first non-deleted location of that deposit, and First throws if there is
        /// none. The deposit and location reads use a separate no-tracking context. The pallet
        /// changes are made on the entities tracked by the shared context.
        /// </summary>
        public void DeleteTransferCase()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var sourceDeposit = dbContext.Deposits.Where(x => x.Id == Entity.DepositId).AsNoTracking().First();
                foreach (var row in Entity.ProductTransactionRows.Where(x => !x.IsDeleted))
                {
                    foreach (var pallet in row.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                    {
                        // Only live pallet links are undone. Links already deleted leave their
                        // pallets unchanged.
                        pallet.IsDeleted = true;
                        pallet.Pallet.HasBeenDownloaded = false;
                        pallet.Pallet.OutboundProductTransactionRowId = null;
                        // A source deposit with DefaultInboundLocationId 12 sends every pallet to
                        // location 12. With no default set, each pallet goes to the deposit's
                        // first live location.
                        pallet.Pallet.DepositLocationId = sourceDeposit.DefaultInboundLocationId.IsNullOrZero() ? dbContext.DepositLocations.Where(x => x.IsDeleted == false && x.DepositId == sourceDeposit.Id).AsNoTracking().First().Id : sourceDeposit.DefaultInboundLocationId.Value;
                    }

                    row.IsDeleted = true;
                }
            }

            // Delete sets the same flag again after this method returns.
            Entity.IsDeleted = true;
        }

        /// <summary>
        /// When the currency changes, the exchange rate with the latest Date for that currency is
        /// copied in. If the currency has no rates, the value is set to 0.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrencyId")
            {
                // Rates are sorted by Date ascending, so Last picks the most recent one. With
                // rates dated on three days, the value from the third day is copied.
                var currencies = App.DatabaseContext.ExchangeRates.Where(x => x.CurrencyId == Entity.CurrencyId).OrderBy(x => x.Date).ToList();

                if (currencies.Any())
                {
                    Entity.ExchangeRateValue = currencies.Last().ExchangeRateValue;
                }
                else
                {
                    Entity.ExchangeRateValue = 0;
                }
            }
        }

        public EmailModel BuildEmail(string attachmentPath)
        {
            // The subject resource is a format string whose two arguments are the document number
            // and the long date.
            var subject = string.Format(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());
            var bodyText = AppSettings.GetValue("MailSettings.ProductTransaction:Body");

            // A non-empty body in MailSettings takes precedence over the resource default.
            var body = string.IsNullOrEmpty(bodyText) ? App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : bodyText;
            List<System.Net.Mail.Attachment> attachments = new List<System.Net.Mail.Attachment>
            {
                new System.Net.Mail.Attachment(attachmentPath),
            };

            // The recipient follows the counterpart. A customer document goes to its destination
            // when one is set, passing the customer as well, and otherwise to the customer. A
            // deposit document goes to the holder deposit, and any other type gets an EmailModel
            // without a recipient.
            if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
            {
                if (!Entity.DestinationId.IsNullOrZero())
                {
                    return new EmailModel(RecipientType.Destination, Entity.DestinationId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceTypeId, new Email(subject, body, attachments), null, Entity.CustomerId, "ProductTransaction", "ProductTransaction", Entity.Id);
                }
                else
                {
                    // GetValueOrDefault passes 0 when CustomerId is null.
                    return new EmailModel(RecipientType.Customer, Entity.CustomerId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceTypeId, new Email(subject, body, attachments), null, null, "ProductTransaction", "ProductTransaction", Entity.Id);
                }
            }

            if (this.TransactionTypeModel.IsAccountTypeIdDeposit)
            {
                return new EmailModel(RecipientType.Deposit, Entity.HolderDepositId.GetValueOrDefault(), AddressBookModel.DepositDespatchAdviceTypeId, new Email(subject, body, attachments), null, null, "ProductTransaction", "ProductTransaction", Entity.Id);
            }

            return new EmailModel(new Email(subject, body, attachments), "ProductTransaction", "ProductTransaction", Entity.Id);
        }

        public EmailModel BuildPriceEmail(string attachmentPath)
        {
            var subject = string.Format(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());
            var bodyText = AppSettings.GetValue("MailSettings.ProductTransaction:Body");

            var body = string.IsNullOrEmpty(bodyText) ? App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : bodyText;
            var attachments = new List<System.Net.Mail.Attachment>
            {
                new System.Net.Mail.Attachment(attachmentPath),
            };

            // The priced note uses the despatch advice value address type. It has no deposit
            // branch, so deposit documents get an EmailModel without a recipient.
            if (this.TransactionTypeModel.IsAccountTypeIdCustomer)
            {
                if (!Entity.DestinationId.IsNullOrZero())
                {
                    return new EmailModel(RecipientType.Destination, Entity.DestinationId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceValueTypeId, new Email(subject, body, attachments), null, Entity.CustomerId, "ProductTransaction", "ProductTransaction", Entity.Id);
                }
                else
                {
                    return new EmailModel(RecipientType.Customer, Entity.CustomerId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceValueTypeId, new Email(subject, body, attachments), null, null, "ProductTransaction", "ProductTransaction", Entity.Id);
                }
            }

            return new EmailModel(new Email(subject, body, attachments), "ProductTransaction", "ProductTransaction", Entity.Id);
        }

        /// <summary>
        /// The passed list is changed in place when labels are appended, so callers see the
        /// padding.
        /// </summary>
        public IEnumerable<ProductTransactionModel> MakeDdtCopiesFor(List<string> copyFor, int copiesNumber)
        {
            if (copiesNumber == 0)
            {
                // A zero count still yields one copy, after a snackbar notice.
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.NoPrintableCopies.Label"));
                copiesNumber = 1;
            }

            // The copy labels are padded with empty labels or trimmed until their count equals
            // copiesNumber. A count of 0 is treated as 1, with a notice. For example, labels ["A"]
            // and 3 copies give ["A", "", ""].
            while (copiesNumber > copyFor.Count)
            {
                copyFor.Add(string.Empty);
            }

            if (copyFor.Count > copiesNumber)
            {
                copyFor = copyFor.Take(copiesNumber).ToList();
            }

            // The result is lazy and shares the same Entity. Each enumeration builds new models.
            return copyFor.Select(copy => new ProductTransactionModel(Entity)
            {
                DdtCopy = copy.ToUpperInvariant()
            });
        }

        public void ExportNewPallets()
        {
            // NewPallets is a lazy projection, so Any, the exporter and the loop each enumerate it
            // and build fresh models.
            var pallets = NewPallets;
            if (!pallets.Any())
            {
                return;
            }
            var exporter = new PdfExporter<ProductTransactionRowPallet>();
            // The template is the PDF template whose type item is named
            // ProductTransactionRowPallet. FirstOrDefault gives null when no such template exists.
            var template = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");

            exporter.DataSource = pallets;
            // Pallets are marked printed only after the export callback has opened the file.
            Exporter.Export(exporter, new PdfTemplateModel(template), null, null, filename =>
            {
                Process.Start(filename);
                foreach (var rowpallet in pallets)
                {
                    if (!rowpallet.Entity.PalletId.IsNullOrZero())
                    {
                        // The pallets in these models came from a disposed context. The flag is
                        // therefore set on the copy tracked by App.DatabaseContext, which the
                        // SaveChanges below persists.
                        App.DatabaseContext.Pallets.First(x => x.Id == rowpallet.Entity.PalletId).HasBeenPrinted = true;
                    }
                    else if (rowpallet.Entity.Pallet != null)
                    {
                        rowpallet.Entity.Pallet.HasBeenPrinted = true;
                    }
                }

                App.DatabaseContext.SaveChanges();
            });
        }

        public async Task ExportNewPalletsTask()
        {
            // Same flow as ExportNewPallets, except that it awaits the export and then opens the
            // file and marks the pallets in the continuation.
            var pallets = NewPallets;
            if (!pallets.Any())
            {
                return;
            }

            var exporter = new PdfExporter<ProductTransactionRowPallet>();
            var template = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");

            exporter.DataSource = pallets;
            var filename = await Exporter.ExportTask(exporter, new PdfTemplateModel(template));

            Process.Start(filename);
            foreach (var rowpallet in pallets)
            {
                if (!rowpallet.Entity.PalletId.IsNullOrZero())
                {
                    App.DatabaseContext.Pallets.First(x => x.Id == rowpallet.Entity.PalletId).HasBeenPrinted = true;
                }
                else if (rowpallet.Entity.Pallet != null)
                {
                    rowpallet.Entity.Pallet.HasBeenPrinted = true;
                }
            }

            App.DatabaseContext.SaveChanges();
        }

        public void ReloadHolderNavigationProperty()
        {
            if (Entity != null)
            {
                // Only the navigation of the document's own account type is filled, and only when
                // its id is set and the navigation is still empty. The entities come tracked from
                // the shared context.
                if (IsCustomerRelated && !Entity.CustomerId.IsNullOrZero() && Entity.Customer == null)
                {
                    Entity.Customer = App.DatabaseContext.Customers.First(x => x.Id == Entity.CustomerId);
                }
                else if (IsSupplierRelated && !Entity.SupplierId.IsNullOrZero() && Entity.Supplier == null)
                {
                    Entity.Supplier = App.DatabaseContext.Suppliers.First(x => x.Id == Entity.SupplierId);
                }
                else if (IsMachineRelated && !Entity.MachineId.IsNullOrZero() && Entity.Machine == null)
                {
                    Entity.Machine = App.DatabaseContext.Machines.First(x => x.Id == Entity.MachineId);
                }
                else if (IsDepositRelated && !Entity.HolderDepositId.IsNullOrZero() && Entity.HolderDeposit == null)
                {
                    Entity.HolderDeposit = App.DatabaseContext.Deposits.First(x => x.Id == Entity.HolderDepositId);
                }
            }
        }

        public TransactionType GetTransactionType(ProductTransaction productTransaction)
        {
            // A loaded navigation is returned as it is. Otherwise the type is loaded detached from
            // a new context, and the result is null when the navigation is empty and
            // TransactionTypeId is 0.
            var transactionType = productTransaction.TransactionType;

            if (transactionType == null && productTransaction.TransactionTypeId != 0)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    transactionType = dbContext.TransactionTypes.AsNoTracking().First(x => x.Id == productTransaction.TransactionTypeId);
                }
            }

            return transactionType;
        }

        public Customer GetCustomer(ProductTransaction productTransaction, bool shouldLoadCity = false)
        {
            // A customer already on the navigation has its City reloaded from the shared context,
            // whatever shouldLoadCity says. A missing customer is read from the shared context
            // without tracking, with City and Province included only when asked.
            var customer = productTransaction.Customer;

            if (customer == null)
            {
                if (productTransaction.CustomerId != 0)
                {
                    if (!shouldLoadCity)
                    {
                        customer = App.DatabaseContext.Customers.AsNoTracking().FirstOrDefault(x => x.Id == productTransaction.CustomerId);
                    }
                    else
                    {
                        customer = App.DatabaseContext.Customers.Include(x => x.City).Include(x => x.City.Province).AsNoTracking().First(x => x.Id == productTransaction.CustomerId);
                    }
                }
            }
            else
            {
                if (!customer.CityId.IsNullOrZero())
                {
                    customer.City = App.DatabaseContext.Cities.Include(x => x.Province).Where(x => x.Id == customer.CityId).FirstOrDefault();
                }
            }

            return customer;
        }

        public Destination GetDestination(ProductTransaction productTransaction, bool shouldLoadCity = false)
        {
            Destination destination = null;

            // The navigation is ignored, and every call queries a new context. Getters that call
            // this twice therefore run two queries.
            if (!productTransaction.DestinationId.IsNullOrZero())
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (shouldLoadCity)
                    {
                        destination = dbContext.Destinations.Include(x => x.City).Include(x => x.City.Province).AsNoTracking().FirstOrDefault(x => x.Id == productTransaction.DestinationId);
                    }
                    else
                    {
                        destination = dbContext.Destinations.Where(x => x.Id == productTransaction.DestinationId).AsNoTracking().FirstOrDefault();
                    }
                }
            }

            return destination;
        }

        public Supplier GetSupplier(ProductTransaction productTransaction, bool shouldLoadCity = false)
        {
            // Suppliers, plants and machines follow the navigation-first rule of GetCustomer. They
            // query a new context, and they do not reload the city of a navigation that is already
            // loaded.
            var supplier = productTransaction.Supplier;

            if (supplier == null)
            {
                if (productTransaction.SupplierId != 0)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (shouldLoadCity)
                        {
                            supplier = dbContext.Suppliers.Include(x => x.City).Include(x => x.City.Province).AsNoTracking().First(x => x.Id == productTransaction.SupplierId);
                        }
                        else
                        {
                            supplier = dbContext.Suppliers.Where(x => x.Id == productTransaction.SupplierId).AsNoTracking().FirstOrDefault();
                        }
                    }
                }
            }

            return supplier;
        }

        public Plant GetPlant(ProductTransaction productTransaction, bool shouldLoadCity = false)
        {
            var plant = productTransaction.Plant;

            if (plant == null)
            {
                if (productTransaction.PlantId != 0)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (shouldLoadCity)
                        {
                            plant = dbContext.Plants.Include(x => x.City).Include(x => x.City.Province).AsNoTracking().First(x => x.Id == productTransaction.PlantId);
                        }
                        else
                        {
                            plant = dbContext.Plants.AsNoTracking().First(x => x.Id == productTransaction.PlantId);
                        }
                    }
                }
            }

            return plant;
        }

        public Machine GetMachine(ProductTransaction productTransaction)
        {
            var machine = productTransaction.Machine;

            if (machine == null)
            {
                if (productTransaction.MachineId != 0)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        machine = dbContext.Machines.AsNoTracking().First(x => x.Id == productTransaction.MachineId);
                    }
                }
            }

            return machine;
        }

        public Deposit GetHolderDeposit(ProductTransaction productTransaction, bool shouldLoadCity = false)
        {
            // The holder deposit navigation is used when it is loaded. Otherwise the deposit is
            // read by HolderDepositId from a new context.
            var deposit = productTransaction.HolderDeposit;

            if (deposit == null)
            {
                if (productTransaction.DepositId != 0)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (shouldLoadCity)
                        {
                            deposit = dbContext.Deposits.Include(x => x.City).Include(x => x.City.Province).AsNoTracking().First(x => x.Id == productTransaction.HolderDepositId);
                        }
                        else
                        {
                            deposit = dbContext.Deposits.AsNoTracking().First(x => x.Id == productTransaction.HolderDepositId);
                        }
                    }
                }
            }

            return deposit;
        }

        /// <summary>
        /// The counter is chosen in order of priority: the counter of the transaction type, then
        /// the deposit's counter, then the table/field counter for this type and series, then the
        /// default. A counter that is assigned to any users is used only if the current user has an
        /// entry. That user entry is not filtered on IsDeleted.
        /// </summary>
        public CounterModel GetCounterModel(CounterModel defaulCounterModel, ErpDatabaseContainer dbContext = null)
        {
            if (dbContext == null)
            {
                // Without a context, the shared App.DatabaseContext is used.
                dbContext = App.DatabaseContext;
            }

            CounterModel counterModel = null;
            // With no session, the user id is 0.
            var userId = SessionHandler.CurrentSession?.UserId ?? 0;

            if (!base.Entity.TransactionTypeId.IsNullOrZero())
            {
                if (counterModel == null)
                {
                    // The type comes from the cached TransactionTypeModel.
                    var transactionType = TransactionTypeModel.Entity;

                    if (transactionType != null)
                    {
                        if (transactionType.CounterId.HasValue)
                        {
                            var transactionCounter = dbContext.Counters.FirstOrDefault(x => x.Id == transactionType.CounterId);

                            if (transactionCounter != null)
                            {
                                // A type counter assigned to users 5 and 7 is skipped for user 9,
                                // and the deposit counter is tried next.
                                if (dbContext.UsersCounters.Any(x => x.CounterId == transactionCounter.Id && !x.IsDeleted))
                                {
                                    var usercounter = dbContext.UsersCounters.Where(x => x.CounterId == transactionCounter.Id && x.UserId == userId && !x.IsDeleted).FirstOrDefault();
                                    if (usercounter != null)
                                    {
                                        counterModel = new CounterModel(transactionCounter);
                                    }
                                }
                                else
                                {
                                    counterModel = new CounterModel(transactionCounter);
                                }
                            }
                        }
                    }
                }
            }

            if (!Entity.DepositId.IsNullOrZero())
            {
                if (counterModel == null)
                {
                    var deposit = dbContext.Deposits.FirstOrDefault(x => x.Id == Entity.DepositId);

                    if (deposit != null)
                    {
                        if (deposit.CounterId.HasValue)
                        {
                            var transactionCounter = dbContext.Counters.FirstOrDefault(x => x.Id == deposit.CounterId);

                            if (transactionCounter != null)
                            {
                                if (dbContext.UsersCounters.Any(x => x.CounterId == transactionCounter.Id && !x.IsDeleted))
                                {
                                    var usercounter = dbContext.UsersCounters.Where(x => x.CounterId == transactionCounter.Id && x.UserId == userId && !x.IsDeleted).FirstOrDefault();
                                    if (usercounter != null)
                                    {
                                        counterModel = new CounterModel(transactionCounter);
                                    }
                                }
                                else
                                {
                                    counterModel = new CounterModel(transactionCounter);
                                }
                            }
                        }
                    }
                }
            }
            if (counterModel == null)
            {
                if (counterModel == null)
                {
                    // Both lookups use First, so the ProductTransactions table and its
                    // TransactionTypeId field must exist.
                    var tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                    var tableFieldId = dbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).Select(x => x.Id).First();

                    // The counter is searched by table, field, the type id as text, and the
                    // document's series.
                    counterModel = CountersViewModel.GetCounter(tableId, tableFieldId, base.Entity.TransactionTypeId.ToString(), dbContext, base.Entity.SeriesId);
                }
            }

            if (counterModel == null)
            {
                // The default passed in is returned as it is, and it may itself be null.
                counterModel = defaulCounterModel;
            }

            return counterModel;
        }

        public bool CheckDocumentNumber()
        {
            // "#######" marks a document number that has not been assigned yet, and it always
            // passes the check.
            if (base.Entity.DocumentNumber != "#######")
            {
                // The treatment ids come from AppSettings and are compared with the TreatmentId of
                // the document's type.
                int _inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
                int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                int _transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
                using (ErpDatabaseContainer _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off. The TransactionType conditions below are translated
                    // into the SQL, not loaded per document.
                    _dbContext.Configuration.LazyLoadingEnabled = false;

                    IQueryable<ProductTransaction> searchTransactionByDocumentNumber;

                    // The treatment is read by the in-memory TransactionTypeId.
                    TransactionType transactionType = _dbContext.TransactionTypes.Where(x => x.Id == this.Entity.TransactionTypeId).First();
                    if (transactionType.TreatmentId == _inboundId)
                    {
                        if (IsCustomerRelated)
                        {
                            // Inbound numbers must be unique per year, treatment and counterpart.
                            // Outbound numbers are unique per year and treatment. Transformation
                            // numbers are unique across all years. Other treatments always pass.
                            searchTransactionByDocumentNumber = _dbContext.ProductTransactions.Include(x => x.TransactionType).Where(x => !x.IsDeleted && x.DocumentNumber == Entity.DocumentNumber && x.CustomerId == Entity.CustomerId && x.DocumentDate.Year == Entity.DocumentDate.Year && x.TransactionType.TreatmentId == _inboundId);
                        }
                        else if (IsSupplierRelated)
                        {
                            // Inbound number 100 may be taken for one supplier in a given year and
                            // still be free for another supplier that year.
                            searchTransactionByDocumentNumber = _dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.DocumentNumber == Entity.DocumentNumber && x.SupplierId == Entity.SupplierId && x.DocumentDate.Year == Entity.DocumentDate.Year && x.TransactionType.TreatmentId == _inboundId);
                        }
                        else
                        {
                            searchTransactionByDocumentNumber = _dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.DocumentNumber == Entity.DocumentNumber  && x.DocumentDate.Year == Entity.DocumentDate.Year && x.TransactionType.TreatmentId == _inboundId);
                        }
                        // The document is excluded from the duplicate search once it has been
                        // saved.
                        if (!Entity.IsNew)
                        {
                            searchTransactionByDocumentNumber = searchTransactionByDocumentNumber.Where(x => x.Id != Entity.Id);
                        }
                        return !searchTransactionByDocumentNumber.Any();
                    }
                    
                    if (transactionType.TreatmentId == _outboundId)
                    {
                        // An outbound number already used by any outbound document in the same
                        // calendar year fails, whatever the counterpart. The same number from the
                        // previous year passes.
                        searchTransactionByDocumentNumber = _dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.DocumentNumber == Entity.DocumentNumber && x.DocumentDate.Year == Entity.DocumentDate.Year && x.TransactionType.TreatmentId == _outboundId);
                        if (!Entity.IsNew)
                        {
                            searchTransactionByDocumentNumber = searchTransactionByDocumentNumber.Where(x => x.Id != Entity.Id);
                        }
                        return !searchTransactionByDocumentNumber.Any();
                    }
                    
                    if (transactionType.TreatmentId == _transformationId)
                    {
                        // There is no year filter here, so a transformation number can never
                        // repeat.
                        searchTransactionByDocumentNumber = _dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.DocumentNumber == Entity.DocumentNumber && x.TransactionType.TreatmentId == _transformationId);
                        if (!Entity.IsNew)
                        {
                            searchTransactionByDocumentNumber = searchTransactionByDocumentNumber.Where(x => x.Id != Entity.Id);
                        }
                        return !searchTransactionByDocumentNumber.Any();
                    }
                }
            }
            return true;
        }

        public Attachment GetLastAttachment()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Returns this document's ProductTransaction-type attachment with the highest Id,
                // detached, or null when there is none.
                return dbContext.Attachments.Include("AttachmentType").Where(x => x.TableRecordId == Entity.Id && x.AttachmentType.EntityName == "ProductTransaction").OrderByDescending(x => x.Id).AsNoTracking().FirstOrDefault();
            }
        }

        public override bool Validate()
        {
            // Validators are created only when none is set, so validators assigned earlier are
            // kept.
            if (base.Validator == null)
            {
                base.Validator = new ProductTransactionValidator();
            }

            if (base.WarningValidator == null)
            {
                base.WarningValidator = new ProductTransactionWarningValidator();
            }

            // BaseModel runs the validation with the validators set above.
            return base.Validate();
        }
    }
}
