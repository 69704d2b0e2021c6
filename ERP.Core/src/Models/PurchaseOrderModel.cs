/*
 * Wraps one PurchaseOrder entity for editing, printing, e-mailing and export. Many read-only
 * properties open a short-lived ErpDatabaseContainer, run one query and return objects whose
 * context is disposed before the getter returns, so each read queries the database again. The
 * supplier, currency, deposit and series setters write to Entity, cascade defaults such as plant,
 * discount, exchange rate and the linked deposit or series, and then raise change notifications.
 * Save adds a detached entity, replaces the placeholder document number through a counter, saves,
 * raises UpdatedAt, links rows to purchase validations and production deliveries, and writes order
 * sheets. Other members merge rows for printing and pricing, reprice merged groups from supplier
 * catalogues, build suspended pre-pallet stock transactions, and duplicate, delete or export the
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using Infralution.Localization.Wpf;
using Notification.Wpf;

namespace ERP.Core.Models
{
    /// <summary>
    /// The generic arguments bind the model to the PurchaseOrder entity and to a table-description
    /// type. Table, GetEntity, GetEntities, Save, Delete, Duplicate, SetFatherUpdatedAt,
    /// ParseInheritedNotes and Validate override the base behaviour for purchase orders.
    /// </summary>
    public class PurchaseOrderModel : BaseModel<PurchaseOrder, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled by the Table getter on its first read and reused after that. No member in this
        /// class clears it, so the same instance keeps serving the first table record it found.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Built once by the PurchaseOrderRowsInnerEditableListViewModel getter from a single
        /// untracked load. Later changes to the rows in the database do not reach this cached view
        /// model.
        /// </summary>
        private PurchaseOrderRowsInnerEditableListViewModel _purchaseOrderRowsInnerEditableListViewModel;
        /// <summary>
        /// Holds the value last passed to the Currency setter, which uses it for the comparison and
        /// for the Id it writes. The Currency getter reads Entity.Currency and does not read this
        /// field.
        /// </summary>
        private Currency _currency;
        /// <summary>
        /// Cached after the first lookup; First() throws when no PurchaseOrder table record exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read opens a context. Every later read returns the cached object,
                // which is detached because its context has already been disposed.
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, only the table record's own columns are loaded.
                        // Navigation properties stay unloaded on the cached object.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // Matches the record on EntityName "PurchaseOrder".
                        // GetPurchaseOrderReasonCounterModel finds the same kind of record by Name
                        // "PurchaseOrders" instead.
                        this._table = dbContext.Tables.Where(x => x.EntityName == "PurchaseOrder").First();
                        return this._table;
                    }
                }
                else
                {
                    return this._table;
                }
            }
        }
        public Plant Plant
        {
            get
            {
                // A null or zero PlantId returns null without opening a context.
                if (Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The Include chain loads city, province, region and country in the same
                    // query, so the address can be printed after the context is gone. The result
                    // is null when no plant has that Id.
                    return dbContext.Plants.Where(x => x.Id == Entity.PlantId).Include(x => x.City.Province.Region.Country).FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// A plain flag that this class never reads. Setting it raises no change notification.
        /// </summary>
        public bool SeePrice { get; set; }
        public PurchaseOrderRowsInnerEditableListViewModel PurchaseOrderRowsInnerEditableListViewModel
        {
            get
            {
                // Stays null for an unsaved order with Id 0.
                if (this._purchaseOrderRowsInnerEditableListViewModel == null && this.Entity.Id != 0)
                {
                    // The context stays open while the view model is constructed, because it is
                    // passed into the constructor. It is disposed when the using block ends.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loads the order untracked with its rows and their main, alternative and
                        // invoice measure units in one query. The rows handed to the view model
                        // are therefore not tracked by any context.
                        var purchaseOrder = dbContext.PurchaseOrders.Include("PurchaseOrderRows").Include("PurchaseOrderRows.MainMeasureUnit").Include("PurchaseOrderRows.AlternativeMeasureUnit").Include("PurchaseOrderRows.InvoiceMeasureUnit").Where(x => x.Id == this.Entity.Id).AsNoTracking().FirstOrDefault();
                        this._purchaseOrderRowsInnerEditableListViewModel = new PurchaseOrderRowsInnerEditableListViewModel(purchaseOrder.PurchaseOrderRows, dbContext);
                        return this._purchaseOrderRowsInnerEditableListViewModel;
                    }
                }
                else
                {
                    return this._purchaseOrderRowsInnerEditableListViewModel;
                }
            }
        }

        /// <summary>
        /// Each read queries the database again, so callers using it in loops repeat the query.
        /// </summary>
        public List<PurchaseOrderRowModel> PurchaseOrderRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads this order's rows that are not marked deleted, ordered by RowNumber.
                    // The query includes measure units, VAT, the order and each passive charge's
                    // product and subcontractor work, so the row models can be read after the
                    // context is disposed. The first ToList ends the database query, so
                    // PurchaseOrderRowModel construction runs in memory.
                    var purchaseOrderRowModels = dbContext.PurchaseOrderRows
                        .Include("MainMeasureUnit")
                        .Include("AlternativeMeasureUnit")
                        .Include("InvoiceMeasureUnit")
                        .Include("Vat")
                        .Include("PurchaseOrder")
                        .Include("PassiveCharges.Product")
                        .Include("PassiveCharges.SubcontractorWork")
                        .Where(x => x.PurchaseOrderId == Entity.Id && !x.IsDeleted)
                        .OrderBy(x => x.RowNumber)
                        .AsNoTracking()
                        .ToList()
                        .Select(x => new PurchaseOrderRowModel(x))
                        .ToList();

                    return purchaseOrderRowModels;
                }
            }
        }

        /// <summary>
        /// Same rows as PurchaseOrderRowModels, without passive charges. When merging is on and
        /// every row has a quality, rows that share quality, descriptions, certification,
        /// declaration, plant and delivery date are collapsed into one row.
        /// </summary>
        public List<PurchaseOrderRowModel> ParsedPurchaseOrderRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query runs untracked and in RowNumber order. In the merge below, the
                    // first row of each group is therefore the one with the lowest RowNumber.
                    var purchaseOrderRowModels = dbContext.PurchaseOrderRows
                        .Include("MainMeasureUnit")
                        .Include("AlternativeMeasureUnit")
                        .Include("InvoiceMeasureUnit")
                        .Include("Vat")
                        .Include("PurchaseOrder")
                        .Where(x => x.PurchaseOrderId == Entity.Id && !x.IsDeleted)
                        .OrderBy(x => x.RowNumber)
                        .AsNoTracking()
                        .ToList()
                        .Select(x => new PurchaseOrderRowModel(x))
                        .ToList();

                    // ShouldMergeRows is a static switch read on every call. When it is off, one
                    // model is returned per stored row.
                    if (CorrugatedSheetDistributionViewModel.ShouldMergeRows)
                    {
                        var quality = purchaseOrderRowModels.All(x => x.Quality != null);
                        // A single row without a quality disables merging for the whole order.
                        if (quality)
                        {
                            // Two rows fall into the same group only when every member of the
                            // anonymous key is equal, and null values compare equal to each other.
                            // DeliveryDate is part of the key, so every row in a group already has
                            // the same delivery date.
                            var purchaseOrderRows = purchaseOrderRowModels.GroupBy(x => new
                                {
                                    QualityId = x.Quality.Id,
                                    Description1 = x.Entity.Description1,
                                    Description2 = x.Entity.Description2,
                                    CertificationId = x.Entity.CertificationId,
                                    DeclarationId = x.Entity.DeclarationId,
                                    PlantId = x.Entity.PlantId,
                                    DeliveryDate = x.Entity.DeliveryDate
                                }
                                );
                            var toReturn = new List<PurchaseOrderRowModel>();
                            foreach (var group in purchaseOrderRows)
                            {
                                // The leading row stands for the whole group. Its entity fields
                                // are overwritten with the group totals below.
                                var purchaseOrderRow = group.First();
                                // The first row of each group carries the summed quantities; these
                                // models come from untracked entities, so nothing here is written
                                // back.
                                purchaseOrderRow.Entity.MainQuantity = group.Select(x => x.Entity.MainQuantity).DefaultIfEmpty(0).Sum();
                                purchaseOrderRow.Entity.AlternativeQuantity = group.Select(x => x.Entity.AlternativeQuantity).DefaultIfEmpty(0).Sum();
                                purchaseOrderRow.Entity.InvoiceQuantity = group.Select(x => x.Entity.InvoiceQuantity).DefaultIfEmpty(0).Sum();
                                // DeliveryDate is part of the group key, so this minimum equals
                                // the shared date of the group.
                                purchaseOrderRow.Entity.DeliveryDate = group.Select(x => x.Entity.DeliveryDate).Min();
                                // IsGrouped is set only for groups of two or more rows. A group of
                                // one leaves the flag as the row model set it.
                                if (group.Count() > 1)
                                {
                                    purchaseOrderRow.IsGrouped = true;
                                }
                                toReturn.Add(purchaseOrderRow);
                            }
                            // Groups come out in the order in which their first row appears, so
                            // the merged list still follows the RowNumber order of the leading
                            // rows.
                            return toReturn;
                        }
                    }

                    return purchaseOrderRowModels;
                }
            }
        }

        /// <summary>
        /// Runs the full row query and keeps only the first row by RowNumber. The result is null
        /// when the order has no rows that are not deleted.
        /// </summary>
        public PurchaseOrderRowModel FirstPurchaseOrderRowModel
        {
            get { return PurchaseOrderRowModels.FirstOrDefault(); }
        }

        public string FirstPurchaseOrderRowProductGroupCode
        {
            get
            {
                // This context is used only for the product-group lookup. PurchaseOrderRowModels
                // opens its own context for the rows.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Takes the first row by RowNumber, whatever its kind. Its ProductId selects
                    // the product whose group code is returned.
                    var firstSubcontractorWorkRow = PurchaseOrderRowModels.FirstOrDefault();
                    if (firstSubcontractorWorkRow != null)
                    {
                        // The result is null when no product matches or the product has no group.
                        // The empty string below is returned only when the order has no rows.
                        return dbContext.Products
                            .Include("ProductGroup")
                            .Where(x => x.Id == firstSubcontractorWorkRow.Entity.ProductId)
                            .Select(x => x.ProductGroup.Code)
                            .FirstOrDefault();
                    }
                }
                
                return string.Empty;
            }
        }

        /// <summary>
        /// Total surface in square metres per flute: 1000 x 500 mm times 200 pieces gives 100.
        /// </summary>
        public Dictionary<FluteDefinition, decimal> PurchaseOrderRowsQualities
        {
            get
            {
                // Each mention of PurchaseOrderRowModels in this getter runs the row query again,
                // so the list grouped below is a separate load.
                if (this.PurchaseOrderRowModels == null)
                {
                    return null;
                }

                var result = new Dictionary<FluteDefinition, decimal>();
                // Rows with no quality, or whose quality has no flute, are left out of the totals.
                // The remaining rows are grouped by flute Id.
                var qualityGroups = this.PurchaseOrderRowModels.Where(x => x.Quality != null && x.Quality.FluteId.HasValue).GroupBy(x => x.Quality.FluteId.Value);
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var quality in qualityGroups)
                    {
                        var totalSurface = 0M;
                        foreach (var purchaseOrderRow in quality.ToList())
                        {
                            // Dimensions are taken as millimetres, hence the division by
                            // 1,000,000.
                            totalSurface += purchaseOrderRow.Entity.Dimension1 * purchaseOrderRow.Entity.Dimension2 * purchaseOrderRow.MainQuantity / 1000000;
                        }

                        // Each flute Id is looked up again as a FluteDefinition from this context,
                        // and that object becomes the dictionary key. A flute Id with no
                        // definition gives a null key, and Dictionary.Add throws for a null key.
                        var key = dbContext.FluteDefinitions.Where(x => x.Id == quality.Key).FirstOrDefault();
                        result.Add(key, totalSurface);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns 0 when there are no rows or no plant and no destination, 1 when only the order
        /// has a destination, 2 when all rows share the first row's plant, and 3 when rows differ.
        /// </summary>
        public int PrintDestinationOrPlants
        {
            get
            {

                // Every read of PurchaseOrderRowModels here issues a new query. firstRow and the
                // rows in the loop are therefore different object instances, which is why they are
                // matched on Entity.Id.
                if (this.PurchaseOrderRowModels != null && this.PurchaseOrderRowModels.Count > 0)
                {

                    // The first row by RowNumber whose PlantId is not null becomes the reference
                    // row. A PlantId of 0 passes this filter.
                    var firstRow = this.PurchaseOrderRowModels.Where(x => x.Entity.PlantId != null).FirstOrDefault();

                    if (firstRow != null)
                    {

                        var rowsWithOtherPlants = false;

                        // Excluding firstRow by Entity.Id skips the reference row, so a single-row
                        // order with a plant returns 2.
                        foreach (var otherRow in this.PurchaseOrderRowModels.Where(x => x.Entity.Id != firstRow.Entity.Id).ToList())
                        {
                            // A row with no plant counts as a different plant.
                            if (!otherRow.Entity.PlantId.IsNullOrZero() && otherRow.Entity.PlantId == firstRow.Entity.PlantId)
                            {
                                continue;
                            }
                            else
                            {
                                rowsWithOtherPlants = true;
                            }
                        }

                        // Example: plants A, A, A give 2, while A, B or A, none give 3.
                        if (!rowsWithOtherPlants)
                        {
                            return 2;
                        }
                        else
                        {
                            return 3;
                        }

                    }
                    else
                    {
                        // No row has a plant, so the order-level destination decides between 1 and
                        // 0.
                        if (!Entity.DestinationId.IsNullOrZero())
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }

                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Table is cast with as, so TableModel receives null when the cached object is not a
        /// Table. A new TableModel is built on every read.
        /// </summary>
        public TableModel TableModel { get => new TableModel(this.Table as Table); }
        public Destination Destination
        {
            get
            {
                // A null or zero DestinationId returns null without a query. A destination that is
                // marked deleted also returns null, through the filter below.
                if (!Entity.DestinationId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Destinations
                            .Include(x => x.City)
                            .Where(x => x.Id == this.Entity.DestinationId && !x.IsDeleted)
                            .FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        public Series Series
        {
            get
            {
                if (!Entity.SeriesId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Series.Where(x => x.Id == this.Entity.SeriesId).FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Loaded without includes from a context that is disposed before the getter returns. Only
        /// the supplier's own columns are filled in.
        /// </summary>
        public Supplier Supplier
        {
            get
            {
                if (!Entity.SupplierId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        ///     Se il magazzino è modificato si setta anche la linea
        /// </summary>
        public int DepositId
        {
            get
            {
                return Entity.DepositId;
            }
            set
            {
                // The deposit is stored first, and then, when series are enabled, the order takes
                // that deposit's series. A deposit without a series leaves SeriesId as it was.
                Entity.DepositId = value;
                if (!Entity.DepositId.IsNullOrZero())
                {
                    if (SeriesHelpers.HasSeries)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // A missing or deleted deposit yields the default value here, which
                            // the IsNullOrZero check below ignores.
                            var seriesId = dbContext.Deposits.Where(x => x.Id == this.Entity.DepositId && !x.IsDeleted).Select(x => x.SeriesId).FirstOrDefault();
                            if (!seriesId.IsNullOrZero())
                            {
                                Entity.SeriesId = seriesId;
                            }
                        }
                    }
                }

                // SeriesId is notified on every set, even when it did not change, so views bound
                // to either field refresh together.
                this.NotifyPropertyChanged("SeriesId");
                this.NotifyPropertyChanged("DepositId");
            }
        }
        /// <summary>
        ///     Se la serie è modificata si setta anche il magazzino
        /// </summary>
        public int? SeriesId
        {
            get
            {
                return Entity.SeriesId;
            }
            set
            {
                // Writes Entity.DepositId directly instead of going through the DepositId setter.
                // The two setters therefore do not trigger each other, and no DepositId
                // notification is raised here.
                Entity.SeriesId = value;
                if (!Entity.SeriesId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // There is no ordering, so when several live deposits share the series,
                        // the database decides which one is taken. A series without a live deposit
                        // leaves DepositId unchanged.
                        var depositId = dbContext.Deposits.Where(x => x.SeriesId == this.Entity.SeriesId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        if (!depositId.IsNullOrZero())
                        {
                            Entity.DepositId = depositId;
                        }
                    }
                }

                this.NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// This is the placeholder that SetDocumentNumber replaces. SetDocumentNumber also compares
        /// against the same literal directly, so the two strings must stay identical.
        /// </summary>
        public static string EmptyDocumentNumber { get => "#######"; }
        public string User
        {
            get
            {
                // A null or zero UserId returns the empty string.
                if (!Entity.UserId.IsNullOrZero())
                {
                    // The session cache is tried first. Without a session entry, only the username
                    // is read from the authentication store. With an entry, the
                    // personal-information string is returned instead.
                    var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId.Value);
                    if (authenticationEntity == null)
                    {
                        var user = DatabaseContextManager.GetAuthentication().Users.Where(x => x.Id == Entity.UserId.Value).FirstOrDefault();
                        if (user != null)
                        {
                            return user.Username;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    else
                    {
                        var model = new AuthenticationEntityModel(authenticationEntity);
                        return model.PersonalInformationsString;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public bool HasRows
        {
            get
            {
                // Reads Entity.PurchaseOrderRows as it is held on the entity rather than querying,
                // so rows added or marked deleted in memory count.
                return this.Entity.PurchaseOrderRows.Any(x => !x.IsDeleted);
            }
        }

        public PurchaseOrderReason PurchaseOrderReason
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Returns null when the order has no reason or the reason Id does not exist.
                    return dbContext.PurchaseOrderReasons.Where(x => x.Id == this.Entity.PurchaseOrderReasonId).FirstOrDefault();
                }
            }
        }
        public bool IsSubContractor
        {
            get
            {
                // Goes through the entity's PurchaseOrderReason navigation property, not the
                // queried PurchaseOrderReason property above.
                return this.Entity.PurchaseOrderReason.IsSubcontractorWork;
            }
        }

        public string PrintedByName
        {
            get
            {
                // Uses the same lookup order as User, but the fallback goes through
                // SessionHandler.GetUser, and there is no null-or-zero check on UserId.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(this.Entity.UserId);
                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(this.Entity.UserId);
                    if (user != null)
                    {
                        return user.Username;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    var model = new AuthenticationEntityModel(authenticationEntity);
                    return model.PersonalInformationsString;
                }
            }
        }

        public string ApplicantNames
        {
            get
            {
                // Collects the distinct, non-empty applicant names from the purchase requests of
                // the rows. Example: rows requested by A, B and A give "A, B". The IsDeleted test
                // repeats the row query's own filter.
                var applicantUsers = PurchaseOrderRowModels.Where(x => !x.Entity.IsDeleted && x.Entity.PurchaseRequestId != null && x.PurchaseRequestModel.ApplicantUser != null && x.PurchaseRequestModel.ApplicantUser != string.Empty).Select(x => x.PurchaseRequestModel.ApplicantUser).Distinct().ToList();
                return string.Join(", ", applicantUsers);
            }
        }

        public string PrintedBySignature
        {
            get
            {
                // Without a session entry there is no signature. A signature is taken only when
                // the personal information is an Employee that has a stored signature.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(this.Entity.UserId);
                if (authenticationEntity == null)
                {
                    return string.Empty;
                }
                var model = new AuthenticationEntityModel(authenticationEntity);
                var employee = model.PersonalInformationsEntity as Employee;
                if (employee != null && employee.Signature != null)
                {
                    // The stored signature is returned with the text "base64:" placed in front of
                    // it.
                    return "base64:" + (model.PersonalInformationsEntity as Employee).Signature;
                    }
                else
                {
                    return string.Empty;
                }
            }
        }

        public AddressBook FirstSupplierAddressBook
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Returns the supplier's first address book that is not marked deleted and has
                    // at least one detail of the purchase-order address type. Only the details are
                    // included, so the other navigation properties stay unloaded.
                    return dbContext.AddressBooks.Include("AddressBookDetails").Where(x => !x.IsDeleted && x.SupplierId == this.Entity.SupplierId && x.AddressBookDetails.Any(y => y.AddressTypeIdComboBoxItem.Id == AddressBookModel.SupplierPurchaseOrderTypeId)).FirstOrDefault();
                }
            }
        }

        public string FirstSupplierAddressBookEmail
        {
            get
            {
                // FirstSupplierAddressBook runs its query at each mention, so this getter can
                // query twice. Without an address book it returns the empty string.
                if (FirstSupplierAddressBook != null)
                {
                    // Returns null when the address book has no e-mail detail of the purchase
                    // order type.
                    var emailTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookDocumentTypes:Email");
                    return FirstSupplierAddressBook.AddressBookDetails.Where(x => x.AddressTypeId == AddressBookModel.SupplierPurchaseOrderTypeId && x.DocumentTypeId == emailTypeId).Select(x => x.Value).FirstOrDefault();
                }
                return string.Empty;
            }
        }

        public string PriceTitleString
        {
            get
            {
                // A setting of 1000 means prices are per thousand units, and the column title says
                // so.
                var priceMultiplier = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // The label comes from the application resources by key. The customer-row price
                // label is reused for purchase orders.
                var column = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label");

                // Any multiplier other than 1000 leaves the label unchanged.
                if (priceMultiplier == 1000)
                {
                    return column + " x 1000";
                }
                return column;
            }
        }

        public List<Note> SupplierNotes
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Lazy loading is off, so NoteUsage is available only through the Include.
                    // Only printable notes of a Supplier usage that belong to this order's
                    // supplier are returned.
                    return dbContext.Notes.Include("NoteUsage").Where(x => x.NoteUsage.EntityName == "Supplier" && !x.IsDeleted && x.TableRecordId == this.Entity.SupplierId && x.NoteUsage.IsPrintable).ToList();
                }
            }
        }

        public Dictionary<string, string> SupplierBaseAdditionalFields
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Filtering runs in SQL. Ordering by the definition's Sequence runs in memory
                    // after ToList. ToDictionary keys each value by definition name and throws
                    // when two fields share a name.
                    var supplierAdditionalFields = dbContext.AdditionalFields.Include("AdditionalFieldDefinition").Where(x => x.AdditionalFieldDefinition.Table.Name == "Suppliers" && x.RecordId == this.Entity.SupplierId && !x.IsDeleted).ToList().OrderBy(x => x.AdditionalFieldDefinition.Sequence).ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value);
                    if (supplierAdditionalFields != null && supplierAdditionalFields.Any())
                    {
                        return supplierAdditionalFields;
                    }
                    
                    return new Dictionary<string, string>();
                }
            }
        }

        public string PurchaseRequestReferenceString
        {
            get
            {
                // The raw reference is the base of the string and may be null.
                var output = Entity.PurchaseRequestReference;

                // The date is appended after " - " in a fixed day/month/year format. A null
                // reference with a date gives " - " followed by the date.
                if(Entity.PurchaseRequestReferenceDate != null)
                {
                    output = output + $" - {Entity.PurchaseRequestReferenceDate:dd/MM/yyyy}";
                }
                return output;
            }
        } 
        public int SupplierId
        {
            get
            {
                return Entity.SupplierId;
            }
            // Choosing a supplier copies its carriage, transport, payment, deadline, currency and
            // discount defaults. The plant becomes the default plant, else the only live plant,
            // else null.
            set
            {
                // The new Id is stored before the supplier is read. For a null or zero Id no
                // defaults are copied, but the notification is still raised.
                Entity.SupplierId = value;
                if (!Entity.SupplierId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First() throws when the supplier Id does not exist.
                        var supplier = dbContext.Suppliers.Where(x => x.Id == this.Entity.SupplierId).Include(x => x.SupplierPlants).AsNoTracking().First();
                        this.Entity.CarriageTypeId = supplier.CarriageTypeId;
                        this.Entity.TransportTypeId = supplier.TransportTypeId;
                        // A supplier without a payment method sets PaymentMethodId to 0.
                        this.Entity.PaymentMethodId = supplier.PaymentMethodId.GetValueOrDefault();
                        this.Entity.DeadlineId = supplier.DeadlineId;
                        // Goes through the CurrencyId setter, so the exchange rate is refreshed
                        // for the order's DocumentDate and the currency notifications fire.
                        this.CurrencyId = supplier.CurrencyId.GetValueOrDefault();
                        // The order's first discount is taken from the supplier's second discount.
                        this.Entity.Discount1 = supplier.Discount2 ?? 0;
                        // The count and the First use the same filter. When several default plants
                        // exist, the first one in collection order is taken.
                        if (supplier.SupplierPlants.Count(x => x.IsDefault && !x.IsDeleted) >= 1)
                        {
                            this.Entity.PlantId = supplier.SupplierPlants.First(x => x.IsDefault && !x.IsDeleted).PlantId;
                        }
                        else if (supplier.SupplierPlants.Count(x => !x.IsDeleted) == 1)
                        {
                            this.Entity.PlantId = supplier.SupplierPlants.First(x => !x.IsDeleted).PlantId;
                        }
                        else
                        {
                            // Zero or several live plants and no default plant leave the order
                            // without a plant.
                            this.Entity.PlantId = null;
                        }
                    }
                }

                this.NotifyPropertyChanged("SupplierId");
            }
        }

        public Currency Currency
        {
            get
            {
                return Entity.Currency;
            }
            set
            {
                // Passing null, or the currency the order already has, only stores the field.
                // Nothing else changes.
                this._currency = value;
                // Changing the currency takes that currency's latest rate by date, or 0 when it
                // has no rates.
                if (this._currency != null && this._currency.Id != this.Entity.CurrencyId)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Rates are sorted by Date in SQL and the last one is picked in memory, so
                        // the latest rate wins whatever the document date is.
                        var currencyExchangeRates = dbContext.ExchangeRates.Where(x => x.CurrencyId == this._currency.Id).AsNoTracking().OrderBy(x => x.Date).ToList();
                        var lastExchangeRate = currencyExchangeRates.LastOrDefault();

                        // CurrencyId is written directly rather than through the CurrencyId
                        // setter. This keeps the latest rate here instead of the DocumentDate
                        // lookup that setter performs.
                        this.Entity.CurrencyId = this._currency.Id;
                        if (lastExchangeRate != null)
                        {
                            this.Entity.ExchangeRateValue = lastExchangeRate.ExchangeRateValue;
                        }
                        else
                        {
                            this.Entity.ExchangeRateValue = 0.0M;
                        }

                        this.NotifyPropertyChanged("Currency");
                        this.NotifyPropertyChanged("CurrencyNavigationProperty");
                    }
                }
            }
        }

        public int CurrencyId
        {
            get
            {
                return Entity.CurrencyId;
            }
            set
            {
                // Unlike the Currency setter, this runs even when the Id does not change, and the
                // rate is looked up with the order's DocumentDate.
                Entity.CurrencyId = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The return value is ignored; the out value is always assigned to the
                    // exchange rate.
                    bool hasExchangeRate = CurrencyModel.TryGetCurrencyExchangeRate(this.Entity.CurrencyId, this.Entity.DocumentDate, dbContext, out var exchangeRate);
                    // When TryGetCurrencyExchangeRate finds no rate, whatever it placed in the out
                    // value still replaces the previous exchange rate.
                    this.Entity.ExchangeRateValue = exchangeRate;
                }

                this.NotifyPropertyChanged("CurrencyId");
                this.NotifyPropertyChanged("CurrencyNavigationProperty");
            }
        }

        public Currency CurrencyNavigationProperty
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A fresh untracked read on every access. Returns null when no currency has
                    // the order's CurrencyId.
                    return dbContext.Currencies.Where(x => x.Id == this.Entity.CurrencyId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Each of these totals runs the row query. TotalQuantity sums the entity's MainQuantity,
        /// while the amount totals use the row models' Amount and ExchangedAmount.
        /// </summary>
        public decimal TotalQuantity => this.PurchaseOrderRowModels.Sum(x => x.Entity.MainQuantity);

        public decimal TotalAmount => this.PurchaseOrderRowModels.Sum(x => x.Amount);

        public decimal ExchangedTotalAmount => this.PurchaseOrderRowModels.Sum(x => x.ExchangedAmount);

        /// <summary>
        /// Total with VAT in words, the decimals scaled by the first row's price decimals, 2 when
        /// there are no rows: 123.45 gives the words for 123 and for 45.
        /// </summary>
        public string HumanizedTotalAmount
        {
            get
            {
                // A zero total skips the VAT loop and returns the words for zero.
                if (TotalAmount.IsNullOrZero())
                {
                    return 0.ToWords();
                }
                else
                {
                    var totalVat = 0M;
                    foreach (var row in PurchaseOrderRowModels)
                    {
                        // VAT is added row by row from the product's VAT percentage: an amount of
                        // 200 at 22 percent adds 44. Each row's product and VAT must be reachable
                        // from the row model.
                        totalVat += row.Amount * row.Product.Vat.Percentage / 100;
                    }
                    var total = TotalAmount + totalVat;
                    // Convert.ToInt32 throws for totals beyond the Int32 range.
                    var integerPart = Convert.ToInt32(Math.Truncate(total));
                    // The fraction is scaled by 10 to the power of the first row's price decimals.
                    // With 3 decimals, 12.345 gives an integer part of 12 and a decimal part of
                    // 345. Convert.ToInt32 rounds any digits beyond the scale.
                    var decimalPart = Convert.ToInt32((total - Math.Truncate(total)) * (decimal)Math.Pow(10, (double)(PurchaseOrderRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber ?? 2)));
                    // Decimals are omitted when the first row is set to zero price decimals.
                    if (decimalPart == 0 || (PurchaseOrderRowModels.FirstOrDefault() != null && PurchaseOrderRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber == 0))
                    {
                        return $"{integerPart.ToWords()}";
                    }
                    else
                    {
                        // The separator comes from the current UI culture. The words are
                        // uppercased only in this branch; the integer-only branch keeps the case
                        // ToWords returns.
                        return $"{integerPart.ToWords()}{CultureManager.UICulture.NumberFormat.NumberDecimalSeparator} {decimalPart.ToWords()}".ToUpper();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same VAT-inclusive total as HumanizedTotalAmount. When a fraction exists, it is
        /// written as digits together with the currency description and code instead of in words.
        /// </summary>
        public string HumanizedTotalAmountNoDecimal
        {
            get
            {
                if (TotalAmount.IsNullOrZero())
                {
                    return 0.ToWords();
                }
                else
                {
                    var totalVat = 0M;
                    foreach (var row in PurchaseOrderRowModels)
                    {
                        totalVat += row.Amount * row.Product.Vat.Percentage / 100;
                    }
                    var total = TotalAmount + totalVat;
                    var integerPart = Convert.ToInt32(Math.Truncate(total));
                    var decimalPart = Convert.ToInt32((total - Math.Truncate(total)) * (decimal)Math.Pow(10, (double)(PurchaseOrderRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber ?? 2)));
                    // Only a zero decimal part selects the integer-only form here. The
                    // zero-price-decimals test that HumanizedTotalAmount applies is not repeated.
                    if (decimalPart == 0)
                    {
                        return $"{integerPart.ToWords()}";
                    }
                    else
                    {
                        // The decimal part is written as a figure over 100 no matter how many
                        // price decimals are used.
                        return $"{integerPart.ToWords()} {this.Currency.Description} {decimalPart}/100 {this.Currency.Code}".ToUpper();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same steps as HumanizedTotalAmount on the exchanged figures. VAT is taken on
        /// each row's ExchangedAmount with the product's percentage.
        /// </summary>
        public string HumanizedExchangedTotalAmount
        {
            get
            {
                if (this.ExchangedTotalAmount.IsNullOrZero())
                {
                    return 0.ToWords();
                }
                else
                {
                    var totalVat = 0M;
                    foreach (var row in PurchaseOrderRowModels)
                    {
                        totalVat += row.ExchangedAmount * row.Product.Vat.Percentage / 100;
                    }
                    var total = this.ExchangedTotalAmount + totalVat;
                    var integerPart = Convert.ToInt32(Math.Truncate(total));
                    var decimalPart = Convert.ToInt32((total - Math.Truncate(total)) * (decimal)Math.Pow(10, (double)(PurchaseOrderRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber ?? 2)));
                    if (decimalPart == 0)
                    {
                        return $"{integerPart.ToWords()}";
                    }
                    else
                    {
                        return $"{integerPart.ToWords()}{CultureManager.UICulture.NumberFormat.NumberDecimalSeparator} {decimalPart.ToWords()}".ToUpper();
                    }
                }
            }
        }

        /// <summary>
        /// Exchanged counterpart of HumanizedTotalAmountNoDecimal, with the same integer-only rule
        /// for a zero decimal part.
        /// </summary>
        public string HumanizedExchangedTotalAmountNoDecimal
        {
            get
            {
                if (this.ExchangedTotalAmount.IsNullOrZero())
                {
                    return 0.ToWords();
                }
                else
                {
                    var totalVat = 0M;
                    foreach (var row in PurchaseOrderRowModels)
                    {
                        totalVat += row.ExchangedAmount * row.Product.Vat.Percentage / 100;
                    }
                    var total = this.ExchangedTotalAmount + totalVat;
                    var integerPart = Convert.ToInt32(Math.Truncate(total));
                    var decimalPart = Convert.ToInt32((total - Math.Truncate(total)) * (decimal)Math.Pow(10, (double)(PurchaseOrderRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber ?? 2)));
                    if (decimalPart == 0)
                    {
                        return $"{integerPart.ToWords()}";
                    }
                    else
                    {
                        // this.Currency returns Entity.Currency, so the order's currency
                        // navigation must be available whenever the decimal part is not zero.
                        return $"{integerPart.ToWords()} {this.Currency.Description} {decimalPart}/100 {this.Currency.Code}".ToUpper();
                    }
                }
            }
        }

        public string DiscountString
        {
            get
            {
                // Both discounts are shown as soon as either is non-zero. Discounts of 10 and 0
                // give "10.00% + 0.00%", and N2 follows the current culture.
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0)
                {
                    return "";
                }
                else
                {
                    return $"{Entity.Discount1:N2}% + {Entity.Discount2:N2}%";
                }
            }
        }

        /// <summary>
        /// Kept on the model only. No member of this class copies it to Entity.
        /// </summary>
        private DateTime _transportDateTime;
        public DateTime TransportDateTime
        {
            get
            {
                return this._transportDateTime;
            }
            set
            {
                // The notification fires only when the value actually changes.
                if (this._transportDateTime != value)
                {
                    this._transportDateTime = value;
                    this.NotifyPropertyChanged("TransportDateTime");
                }
            }
        }

        public string PuertoAdditionalField
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // When HasAdditionalFieldDefinitions is false, the empty string is returned
                    // without any query.
                    if (this.HasAdditionalFieldDefinitions)
                    {
                        // The definition is found by name alone, with no table or IsDeleted
                        // filter, and the value by this order's Id. When no value exists the
                        // result is null.
                        var additionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions.Where(x => x.Name == "Puerto").Select(x => x.Id).FirstOrDefault();
                        if (!additionalFieldDefinitionId.IsNullOrZero())
                        {
                            return dbContext.AdditionalFields.Where(x => x.RecordId == this.Entity.Id && x.AdditionalFieldDefinitionId == additionalFieldDefinitionId).Select(x => x.Value).FirstOrDefault();
                        }
                    }

                    return string.Empty;
                }
            }
        }

        public string FullName
        {
            get
            {
                // Empty parts are left out, so a missing number gives just the date.
                var components = new[] { this.Entity.DocumentNumber?.Trim(), this.Entity.DocumentDate.ToString("dd/MM/yyyy").Trim() };
                // The date part is never empty, so the result always contains at least the date,
                // preceded by the trimmed number when there is one.
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }
        public ERP.Database.Bank Bank
        {
            get
            {
                return BankModel.GetBankInformations(null, this.Entity.SupplierId, this.Entity.PaymentMethodId);
            }
        }

        #region Constructors

        /// <summary>
        /// A call with no arguments binds to this constructor rather than the one with an optional
        /// entity, so no new PurchaseOrder is created here.
        /// </summary>
        public PurchaseOrderModel()
        {

        }

        /// <summary>
        /// Loads the order by Id through the base constructor, using the caller's context.
        /// </summary>
        public PurchaseOrderModel(int purchaseOrderId, ErpDatabaseContainer dbContext) : base(purchaseOrderId, dbContext)
        {

        }

        /// <summary>
        /// Works like the constructor above, with extra navigation paths passed to the base load.
        /// </summary>
        public PurchaseOrderModel(int purchaseOrderId, ErpDatabaseContainer dbContext, List<string> includes) : base(purchaseOrderId, dbContext, includes)
        {

        }

        /// <summary>
        /// A null entity is replaced by a new, empty PurchaseOrder, so Entity is set after this
        /// constructor.
        /// </summary>
        public PurchaseOrderModel(PurchaseOrder entity = null) : base(entity ?? new PurchaseOrder())
        {
        }
        #endregion

        /// <summary>
        /// Prepares a new order before its first save: placeholder number, today's date, current
        /// user, default reason, editing state and default status.
        /// </summary>
        public void InitializeProperties(bool isSubContractorWork)
        {
            // The placeholder number tells SetDocumentNumber to assign a real number on save.
            Entity.DocumentNumber = EmptyDocumentNumber;
            Entity.DocumentDate = DateTime.Now.Date;
            // The counter is read through the shared App.DatabaseContext, while the status further
            // down uses a new context. Save may later store a different counter Id in
            // SetDocumentNumber.
            Entity.DocumentNumberCounterId = CountersViewModel.GetCounter("PurchaseOrders", App.DatabaseContext).Entity.Id;
            // Without a current session the user Id is 0.
            Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
            // GetDefaultPurchaseOrderReason opens its own context and yields 0 when no live reason
            // exists.
            Entity.PurchaseOrderReasonId = GetDefaultPurchaseOrderReason(isSubContractorWork);
            Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing");
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Throws when no live default order status exists.
                Entity.PurchaseOrderStatusId = dbContext.PurchaseOrderStatuses.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault().Id;
            }
        }

        /// <summary>
        /// Raises the order's UpdatedAt to the latest stamp of the order, its rows and their
        /// arrivals, then saves.
        /// </summary>
        public override void SetFatherUpdatedAt(ErpDatabaseContainer dbContext)
        {
            // Example: with stamps t1 < t2 < t3 on the order, a row and an arrival, the order ends
            // at t3. The order's own stamp is in the list, so the stamp never goes down.
            var updatedAt = new List<DateTime>();
            updatedAt.Add(this.Entity.UpdatedAt);
            updatedAt.AddRange(this.Entity.PurchaseOrderRows.Select(x => x.UpdatedAt));
            // Arrivals are read through each row's navigation collection on the entity, not by a
            // query.
            updatedAt.AddRange(this.Entity.PurchaseOrderRows.SelectMany(x => x.Arrivals).Select(x => x.UpdatedAt));
            this.Entity.UpdatedAt = updatedAt.Max();
            // The new stamp is stored only if this context tracks the entity, which holds during
            // Save because the entity was added or attached there.
            dbContext.SaveChanges();
        }

        public CounterModel GetPurchaseOrderReasonCounterModel(ErpDatabaseContainer dbContext)
        {
            return GetPurchaseOrderReasonCounterModel(this.Entity.PurchaseOrderReasonId, dbContext);
        }

        public static CounterModel GetPurchaseOrderReasonCounterModel(int purchaseOrderReasonId, ErpDatabaseContainer dbContext)
        {
            // First throws when the PurchaseOrders table record or its PurchaseOrderReasonId field
            // is missing. The field is searched only within that table.
            var tableId = dbContext.Tables.Where(x => x.Name == "PurchaseOrders").First().Id;
            var tableFieldId = dbContext.TableFields.Where(x => x.Name == "PurchaseOrderReasonId" && x.TableId == tableId).Select(x => x.Id).First();
            // The counter is keyed on the reason Id written as text. SetDocumentNumber treats a
            // null result as no reason-specific counter.
            var purchaseOrderReasonCounterModel = CountersViewModel.GetCounter(tableId, tableFieldId, purchaseOrderReasonId.ToString(), dbContext);
            return purchaseOrderReasonCounterModel;
        }

        public static int GetDefaultPurchaseOrderReason(bool isSubContractorWork)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (isSubContractorWork)
                {
                    // Falls back to any live reason, then to 0.
                    return dbContext.PurchaseOrderReasons.Where(x => x.IsSubcontractorWork && !x.IsDeleted)?.FirstOrDefault()?.Id ?? dbContext.PurchaseOrderReasons.Where(x => !x.IsDeleted)?.FirstOrDefault()?.Id ?? 0;
                }
                // For ordinary orders the live default reason comes first, then any live reason,
                // then 0. FirstOrDefault returning null is what moves the ?? chain on to the next
                // query.
                return dbContext.PurchaseOrderReasons.Where(x => x.IsDefault && !x.IsDeleted)?.FirstOrDefault()?.Id ?? dbContext.PurchaseOrderReasons.Where(x => !x.IsDeleted)?.FirstOrDefault()?.Id ?? 0;
            }
        }

        public EmailModel BuildEmail(string attachmentPath, string usedTemplate = "PurchaseOrder")
        {
            // The subject fills a localised format string with the document number and the long
            // form of the document date.
            var subject = string.Format(App.Resources.GetByKey("PurchaseOrders.PurchaseOrderAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());
            // The bitwise | binds tighter than &&, so the supplier check applies to both customer
            // checks.
            if (Components.CustomizedCode.IsLandebex() | Components.CustomizedCode.IsCalrafen() && !Entity.SupplierId.IsNullOrZero())
            {
                subject += " - " + this.Supplier.Name1;
            }
            // An empty or missing custom body setting falls back to the localised default body.
            var customBody = AppSettings.GetValue("MailSettings.PurchaseOrder:Body");
            var body = string.IsNullOrEmpty(customBody) ? App.Resources.GetByKey("PurchaseOrders.PurchaseOrderAdd.Email.Body") : customBody;
            var attachments = new List<System.Net.Mail.Attachment>() { new System.Net.Mail.Attachment(attachmentPath) };
            // The mail goes to the supplier through its purchase-order address type. The template
            // name defaults to "PurchaseOrder", and the order's Id ties the mail to this record.
            var recipient = new EmailModel(RecipientType.Supplier, this.Entity.SupplierId, AddressBookModel.SupplierPurchaseOrderTypeId, new Email(subject, body, attachments), null, null, usedTemplate, "PurchaseOrder", this.Entity.Id);
            return recipient;
        }

        /// <summary>
        /// True when some merged group of corrugated-sheet or folding-carton rows has a catalogue
        /// price, for its summed quantity, that differs from a row's invoice price per unit. False
        /// when merging is off, rows are of another type, or no group differs.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CanCheckAndSetMinimumPrice(ErpDatabaseContainer dbContext)
        {
            // Rows come from the entity's collection rather than a query, so edits that are not
            // yet saved are what get checked.
            var purchaseOrderRows = this.Entity.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => new PurchaseOrderRowModel(x)).ToList();

            if (CorrugatedSheetDistributionViewModel.ShouldMergeRows)
            {
                // One row of any other product type skips the whole check, and the method returns
                // false.
                var productTypeChecks = purchaseOrderRows.All(x => x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FoldingCarton);
                if (productTypeChecks)
                {
                    // Uses the same key as ParsedPurchaseOrderRowModels, except that a missing
                    // quality becomes -1 in the key.
                    var groupedRows = purchaseOrderRows.GroupBy(x => new
                    {
                        QualityId = x.Quality?.Id ?? -1,
                        Description1 = x.Entity.Description1,
                        Description2 = x.Entity.Description2,
                        CertificationId = x.Entity.CertificationId,
                        DeclarationId = x.Entity.DeclarationId,
                        PlantId = x.Entity.PlantId,
                        DeliveryDate = x.Entity.DeliveryDate
                    }).ToList();

                    foreach (var group in groupedRows)
                    {
                        // A group of a single row is never priced here.
                        if (group.Count() > 1)
                        {
                            var purchaseOrderRow = group.First();
                            // Area in square metres from dimensions in millimetres: 1000 x 800
                            // gives 0.8. A zero area is passed to the catalogue as 1.
                            var lcm = purchaseOrderRow.Entity.Dimension1 * purchaseOrderRow.Entity.Dimension2 / 1000000;
                            if (purchaseOrderRow.Quality?.Id == -1)
                            {
                                return false;
                            }


                            if (purchaseOrderRow.Entity.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet)
                            {
                                // The catalogue is asked for the group's summed MainQuantity, so
                                // quantity breaks apply to the merged total: rows of 300 and 700
                                // are priced as 1000. Dimension1 and the leading row's measure
                                // unit are also passed.
                                var supplierQuotationRow = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(dbContext, purchaseOrderRow.Quality.Id, this.Entity.SupplierId, group.Sum(x => x.Entity.MainQuantity), purchaseOrderRow.Entity.MainMeasureUnitId, purchaseOrderRow.Entity.Dimension1, lcm > 0 ? lcm : 1, null, null);
                                // A missing quotation or a zero price leaves the group unflagged,
                                // and the loop moves on to the next group.
                                if (supplierQuotationRow != null && !supplierQuotationRow.CurrentPrice.IsNullOrZero())
                                {
                                    foreach (var row in group)
                                    {
                                        // Compares against the row model's InvoiceValuePerUnit.
                                        // The first difference returns true without looking at the
                                        // remaining groups.
                                        if (supplierQuotationRow.CurrentPrice != row.InvoiceValuePerUnit)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }

                            if (purchaseOrderRow.Entity.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FoldingCarton)
                            {
                                // The folding-carton lookup takes the same arguments as the
                                // corrugated-sheet one, without its two trailing nulls.
                                var supplierQuotationRow = FoldingCartonQualityCatalogHelper.GetCatalogPrice(dbContext, purchaseOrderRow.Quality.Id, this.Entity.SupplierId, group.Sum(x => x.Entity.MainQuantity), purchaseOrderRow.Entity.MainMeasureUnitId, purchaseOrderRow.Entity.Dimension1, lcm > 0 ? lcm : 1);
                                if (supplierQuotationRow != null && !supplierQuotationRow.CurrentPrice.IsNullOrZero())
                                {
                                    foreach (var row in group)
                                    {
                                        if (supplierQuotationRow.CurrentPrice != row.InvoiceValuePerUnit)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reprices rows in merged groups from the supplier catalogue and saves each changed row
        /// through its model on the given context. Unlike CanCheckAndSetMinimumPrice, it does not
        /// check ShouldMergeRows or the product types.
        /// </summary>
        public async System.Threading.Tasks.Task CheckAndSetMinimumPrice(ErpDatabaseContainer dbContext, bool forcePriceChange = false)
        {
            // Unlike the check above, this reads Quality.Id without a null guard and always uses
            // the corrugated-sheet catalogue.
            var purchaseOrderRows = this.Entity.PurchaseOrderRows.Where(x => !x.IsDeleted).Select(x => new PurchaseOrderRowModel(x)).ToList();

            // controllo solo dopo il merge, non voglio sapere il singolo ingrosso
            var groupedRows = purchaseOrderRows.GroupBy(x => new
            {
                QualityId = x.Quality.Id,
                Description1 = x.Entity.Description1,
                Description2 = x.Entity.Description2,
                CertificationId = x.Entity.CertificationId,
                DeclarationId = x.Entity.DeclarationId,
                PlantId = x.Entity.PlantId,
                DeliveryDate = x.Entity.DeliveryDate
            }).ToList();

            // Only groups of two or more rows are repriced. A single row keeps its own price.
            foreach (var group in groupedRows)
            {
                if (group.Count() > 1)
                {
                    var purchaseOrderRow = group.First();
                    var lcm = purchaseOrderRow.Entity.Dimension1 * purchaseOrderRow.Entity.Dimension2 / 1000000;
                    // The group is priced on its summed MainQuantity with the leading row's
                    // dimensions and unit. A zero area is sent to the catalogue as 1.
                    var supplierQuotationRow = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(dbContext, purchaseOrderRow.Quality.Id, this.Entity.SupplierId, group.Sum(x => x.Entity.MainQuantity), purchaseOrderRow.Entity.MainMeasureUnitId, purchaseOrderRow.Entity.Dimension1, lcm > 0 ? lcm : 1, null, null);
                    if (supplierQuotationRow != null && !supplierQuotationRow.CurrentPrice.IsNullOrZero())
                    {
                        foreach (var row in group)
                        {
                            // A row is repriced only when the catalogue is cheaper, unless
                            // forcePriceChange is set.
                            if (supplierQuotationRow.CurrentPrice < row.InvoiceValuePerUnit | forcePriceChange)
                            {
                                // The invoice price is set to the catalogue price first, and
                                // ValuePerUnit is then derived from it according to the unit
                                // types.
                                row.Entity.InvoiceValuePerUnit = supplierQuotationRow.CurrentPrice;

                                // When the main and invoice units are of the same type, the
                                // main-unit price equals the invoice price.
                                if (row.MainMeasureUnit.Type == row.InvoiceMeasureUnit.Type)
                                {
                                    row.Entity.ValuePerUnit = supplierQuotationRow.CurrentPrice;
                                }
                                if (row.MainMeasureUnit.Type != row.InvoiceMeasureUnit.Type)
                                {
                                    // The product's price decimals set the rounding of the
                                    // converted main-unit price.
                                    var purchaseOrderRowPriceDecimals = ProductTransactionHelpers.GetProductPriceDecimals(row.Entity.ProductId);
                                    // With different unit types the price is converted to the main
                                    // unit: 2.5 per invoice unit with 40 invoice units over 100
                                    // main units gives 1.0, rounded to the product's price
                                    // decimals. An invoice quantity of 0 gives a price of 0.
                                    row.Entity.ValuePerUnit = row.Entity.InvoiceQuantity == 0 ? 0 : Math.Round(supplierQuotationRow.CurrentPrice * row.Entity.InvoiceQuantity / row.Entity.MainQuantity, purchaseOrderRowPriceDecimals);
                                }
                                // Each repriced row is saved immediately through its model on the
                                // shared context, so one group can be partly stored if a later
                                // save fails.
                                row.Save(dbContext);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the query from the requested include paths and returns the order untracked from a
        /// private context. The result is null when no order has the Id.
        /// </summary>
        public override PurchaseOrder GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseOrder> defaultIncludesForEntity = dbContext.PurchaseOrders;
                if (defaultIncludes != null)
                {
                    foreach(var include in defaultIncludes)
                    {
                        // Include returns a new query, so the variable is reassigned to keep the
                        // includes accumulating.
                        defaultIncludesForEntity = defaultIncludesForEntity.Include(include);
                    }
                }
                

                return defaultIncludesForEntity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Include handling matches GetEntity. ToList runs the query before the context is
        /// disposed, so the returned orders are detached.
        /// </summary>
        public override IEnumerable<PurchaseOrder> GetEntities(System.Linq.Expressions.Expression<Func<PurchaseOrder, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseOrder> defaultIncludesForEntity = dbContext.PurchaseOrders;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        defaultIncludesForEntity = defaultIncludesForEntity.Include(include);
                    }
                }

                return defaultIncludesForEntity
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList();
            }
        }

        /// <summary>
        /// Adds the entity when it is not yet tracked, then numbers, saves and runs the follow-up
        /// linking. Returns the entity, or null when the first save wrote nothing.
        /// </summary>
        public override PurchaseOrder Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new. An entity that this context already tracks is
            // saved in its current state.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.PurchaseOrders.Add(this.Entity);
            }

            

            // Numbering happens before SaveChanges so the stored row already carries its final
            // document number.
            this.SetDocumentNumber(dbContext);

            // SetDocumentNumber has already run, so a counter advanced there is written in this
            // same SaveChanges.
            var createdCount = dbContext.SaveChanges();
            // The rest of the save runs when SaveChanges wrote anything; rows and the counter
            // written with the order count too.
            if (createdCount > 0)
            {
                // Saves again with the order stamp raised to the newest row or arrival stamp.
                this.SetFatherUpdatedAt(dbContext);

                // IsSubcontractorWork of the order's reason, or false when the reason does not
                // exist.
                var isSubcontractorWork = dbContext.PurchaseOrderReasons.Where(x => x.Id == this.Entity.PurchaseOrderReasonId).Select(x => x.IsSubcontractorWork).FirstOrDefault();
                // Links each live row back to the purchase validation of its requirement or
                // purchase request; the row Id is known only after the save above.
                foreach (var purchaseOrderRow in this.Entity.PurchaseOrderRows.Where(x => !x.IsDeleted))
                {
                    // A row with a requirement takes over the first live validation of that
                    // requirement. A row with a purchase request does the same for the request's
                    // validation, and a row with both updates both.
                    if (!purchaseOrderRow.RequirementId.IsNullOrZero())
                    {
                        var purchaseValidation = dbContext.PurchaseValidations.Where(x => x.RequirementId == purchaseOrderRow.RequirementId && !x.IsDeleted).FirstOrDefault();
                        if (purchaseValidation != null)
                        {
                            purchaseValidation.PurchaseOrderRowId = purchaseOrderRow.Id;
                        }
                    }
                    if (!purchaseOrderRow.PurchaseRequestId.IsNullOrZero())
                    {
                        var purchaseValidation = dbContext.PurchaseValidations.Where(x => x.PurchaseRequestId == purchaseOrderRow.PurchaseRequestId && !x.IsDeleted).FirstOrDefault();
                        if (purchaseValidation != null)
                        {
                            purchaseValidation.PurchaseOrderRowId = purchaseOrderRow.Id;
                        }
                    }
                    // Subcontractor rows tied to a production order row update the production
                    // deliveries for this supplier.
                    if (purchaseOrderRow.SubcontractorWorkId.HasValue || isSubcontractorWork)
                    {
                        if (purchaseOrderRow.ProductionOrderRowId.HasValue)
                        {
                            // Receives the order's supplier and the row entity itself, together
                            // with the production order row Id.
                            RequirementModel.ManageProductionDeliveries(dbContext, purchaseOrderRow.ProductionOrderRowId, this.Entity.SupplierId, purchaseOrderRow);
                        }
                    }
                    // Saved once per row so each row's links are stored before the next row is
                    // handled.
                    dbContext.SaveChanges();
                }

                // Requested only after every row's links are saved, with the session user or 0
                // when there is no session.
                var dynaConnectivityResult = DynaConnect.DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "Gazella", "PurchaseOrder", this.Entity.Id);

                var shouldSyncProductionOrderRow = AppSettings.GetValue<bool>("Advanced.Orders.ShouldSyncProductionOrderRowOnSubcontractorOrder");
                // Checked again in the database through the reason navigation property, not taken
                // from isSubcontractorWork above.
                var isSubcontractorOrder = dbContext.PurchaseOrders.Any(x => x.Id == this.Entity.Id && x.PurchaseOrderReason.IsSubcontractorWork);
                // Writes the order sheets for every live row and, when the setting is on and the
                // order is for subcontractor work, logs its production order row for sync.
                foreach (var purchaseOrderRow in this.Entity.PurchaseOrderRows.Where(x => !x.IsDeleted))
                {
                    // Order sheets are written for each live row on the same context after the
                    // connectivity request.
                    PurchaseOrderRowModel.WriteOrderSheets(purchaseOrderRow, dbContext, false);

                    if (shouldSyncProductionOrderRow && !purchaseOrderRow.ProductionOrderRowId.IsNullOrZero() && isSubcontractorOrder)
                    {
                        SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRow, purchaseOrderRow.ProductionOrderRowId.Value, null);
                    }
                }

                // The entity is returned whenever the first SaveChanges wrote something; the later
                // saves do not affect the result.
                return this.Entity;
            }

            return null;
        }

        public static int ManageSuspendedTransformation(PurchaseOrder purchaseOrder)
        {
            // Overload that discards the list of products without palletization.
            return ManageSuspendedTransformation(purchaseOrder, out _);
        }

        /// <summary>
        /// Creates a suspended pre-pallets stock transaction for the order's production-linked,
        /// UDC-handled finished-good rows. Returns the transaction Id, or 0 when the transaction
        /// type is not configured, the supplier does not generate pre-pallets, or nothing was
        /// created.
        /// </summary>
        public static int ManageSuspendedTransformation(PurchaseOrder purchaseOrder, out List<string> productsWithoutPalletization)
        {
            // The list is created before any early return, so callers receive an empty list rather
            // than null when 0 is returned.
            productsWithoutPalletization = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A missing or zero pre-pallets transaction type disables the whole step.
                var transactionTypeId = TransformationHelpers.GetPrePalletsTransactionTypeId(dbContext);
                if (transactionTypeId.IsNullOrZero())
                {
                    return 0;
                }
                // A missing supplier reads as false and also returns 0.
                var supplierShouldGeneratePrepallets = dbContext.Suppliers.Where(x => x.Id == purchaseOrder.SupplierId).Select(x => x.ShouldGeneratePrePallets).FirstOrDefault();
                if (!supplierShouldGeneratePrepallets)
                {
                    return 0;
                }
                var prepallets = new List<Pallet>();
                // Example: order number "123" gives the suspended number "123S".
                var suspendedDocumentNumber = $"{purchaseOrder.DocumentNumber}S";
                // Reuses one suspended transaction per supplier, document date, deposit and
                // suffixed number, so repeated calls append to it instead of creating duplicates.
                var productTransaction = dbContext.ProductTransactions.Where(x => x.TransactionTypeId == transactionTypeId && x.SupplierId == purchaseOrder.SupplierId && x.DocumentDate == purchaseOrder.DocumentDate && x.DepositId == purchaseOrder.DepositId && !x.IsDeleted && x.DocumentNumber == suspendedDocumentNumber).FirstOrDefault();
                if (productTransaction == null)
                {
                    // A new transaction exists only in memory at this point. It is added to the
                    // context further down, and only if it receives rows.
                    productTransaction = new ProductTransaction()
                    {
                        TransactionTypeId = transactionTypeId,
                        DocumentNumber = suspendedDocumentNumber,
                        DocumentDate = purchaseOrder.DocumentDate,
                        DepositId = purchaseOrder.DepositId,
                        SupplierId = purchaseOrder.SupplierId
                    };
                }

                // Continues numbering after the highest live row of an already existing suspended
                // transaction, or starts at 1 for a new one; a new transaction has Id 0, so the
                // query finds no rows.
                var rowNumber = dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransaction.Id && !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;

                // Rows are taken in RowNumber order, so the transaction row numbers follow the
                // order's rows.
                foreach (var purchaseOrderRow in purchaseOrder.PurchaseOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                {
                    // Only rows linked to a production order row are considered.
                    if (!purchaseOrderRow.ProductionOrderRowId.IsNullOrZero())
                    {
                        // First throws when the row's product no longer exists. The group and
                        // material are included for the two checks that follow.
                        var product = dbContext.Products.Where(x => x.Id == purchaseOrderRow.ProductId).Include(x => x.ProductGroup.Material).AsNoTracking().First();
                        // Pre-pallets are made only for products whose group is UDC-handled and
                        // whose material type counts as a boxes finished good.
                        if (product.ProductGroup.IsUdcHandled && ProductGroupProductTypes.IsBoxesFinishedGood(product.ProductGroup.Material.ProductTypeId))
                        {
                            // Skips rows already received in some transaction, so a purchase order
                            // row does not get pre-pallets twice.
                            var transactionWithPurchaseOrder = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.PurchaseOrderRowId != null).Any(x => x.PurchaseOrderRowId == purchaseOrderRow.Id && x.ProductId == purchaseOrderRow.ProductId);
                            if (transactionWithPurchaseOrder)
                                continue;

                            // Takes the pallet size from the first BOM component with a routing;
                            // products without one are reported back through
                            // productsWithoutPalletization rather than failing the whole run.
                            var quantityPerPallet = dbContext.BomComponents.Where(x => x.ProductId == purchaseOrderRow.ProductId && !x.IsDeleted && x.BomRoutingId != null).Select(x => x.BomRouting.QuantityPerPallet).FirstOrDefault() ?? 0;
                            // A zero pallet size is treated the same as a missing one, which also
                            // keeps the divisions below from dividing by zero.
                            if (quantityPerPallet.IsNullOrZero())
                            {
                                // One code is added per skipped row, so a product on several rows
                                // appears several times.
                                productsWithoutPalletization.Add(product.Code);
                                continue;
                            }

                            // Computed but not used below; the pallet count comes from the
                            // partialPalletsQuantity list.
                            var wholePalletsQuantity = Math.Floor(purchaseOrderRow.MainQuantity / quantityPerPallet);
                            // One entry per pallet, the last holding the remainder: MainQuantity
                            // 250 with 100 per pallet gives Ceiling(2.5)=3 entries of 100, 100 and
                            // 50.
                            var partialPalletsQuantity = Enumerable.Range(0, (int)Math.Ceiling(purchaseOrderRow.MainQuantity / quantityPerPallet)).Select(i => Math.Min(quantityPerPallet, purchaseOrderRow.MainQuantity - (i * quantityPerPallet))).ToList();
                            // First throws when the linked production order row no longer exists.
                            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == purchaseOrderRow.ProductionOrderRowId).AsNoTracking().First();
                            // Copies product data and the order row's units and quantities.
                            // UdcNumber is the pallet count computed above, and the row is marked
                            // suspended and open.
                            var productTransactionRow = new ProductTransactionRow()
                            {
                                PurchaseOrderRowId = purchaseOrderRow.Id,
                                ProductionOrderRowId = productionOrderRow.Id,
                                RowNumber = rowNumber,
                                ProductId = product.Id,
                                ProductCategoryId = product.ProductCategoryId,
                                Grammage = product.Grammage ?? 0,
                                IsClosed = false,
                                Description1 = product.Description1,
                                Description2 = product.Description2,
                                Description3 = product.Description3,
                                CertificationId = productionOrderRow?.CertificationId,
                                Dimension1 = product.Dimension1 ?? 0,
                                Dimension2 = product.Dimension2 ?? 0,
                                Dimension3 = product.Dimension3 ?? 0,
                                MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId,
                                AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId,
                                MainQuantity = purchaseOrderRow.MainQuantity,
                                UdcNumber = partialPalletsQuantity.Count(),
                                AlternativeQuantity = purchaseOrderRow.AlternativeQuantity,
                                VatId = product.VatId,
                                ConaiId = product.ConaiId,
                                ConaiWeight = product.ConaiWeight,
                                IsSuspended = true
                            };
                            // Adding the row to the transaction's collection lets the same
                            // SaveChanges insert the row with its pallets and links.
                            productTransaction.ProductTransactionRows.Add(productTransactionRow);

                            // Pallets are placed at the deposit's default inbound location, or
                            // location 0 when the deposit has none.
                            var inboundLocationId = dbContext.Deposits.Where(x => x.Id == productTransaction.DepositId).Select(x => x.DefaultInboundLocationId).FirstOrDefault() ?? 0;

                            // In this customised build, two specific deposits replace that
                            // location with fixed location Ids.
                            if (Components.CustomizedCode.IsIxvilix())
                            {
                                if(productTransaction.DepositId == 2)
                                {
                                    inboundLocationId = 414;
                                }
                                if (productTransaction.DepositId == 3)
                                {
                                    inboundLocationId = 415;
                                }
                            }

                            // Pallet sequence restarts at 1 for each transaction row.
                            var ii = 1;
                            // Each pallet records the production order row as both current and
                            // original, and takes its quantity from the per-pallet list.
                            foreach (var item in partialPalletsQuantity)
                            {
                                var prepallet = new Pallet()
                                {
                                    Sscc = string.Empty,
                                    Barcode = string.Empty,
                                    ProductId = productTransactionRow.ProductId,
                                    ProductionOrderRowId = productTransactionRow.ProductionOrderRowId,
                                    OriginalProductionOrderRowId = productTransactionRow.ProductionOrderRowId,
                                    DepositLocationId = inboundLocationId,
                                    Quantity = item,
                                    CertificationId = productTransactionRow.CertificationId,
                                    InboundProductTransactionRow = productTransactionRow,
                                    Sequence = ii
                                };

                                ii++;

                                prepallets.Add(prepallet);
                                // Each link carries the pallet's quantity, so for a positive
                                // MainQuantity the links of one transaction row add up to that
                                // row's MainQuantity.
                                productTransactionRow.ProductTransactionRowPallets.Add(new ProductTransactionRowPallet()
                                {
                                    Pallet = prepallet,
                                    Quantity = prepallet.Quantity
                                });
                            }


                            // The row number advances only for rows that were actually added, so
                            // skipped order rows leave no gaps.
                            rowNumber++;

                        }
                    }
                }

                // Returns 0 when no row qualified, so no empty transaction is stored.
                if (!productTransaction.ProductTransactionRows.Any())
                {
                    return 0;
                }

                // A transaction found by the earlier query is already tracked. Only a new one
                // needs adding.
                if (dbContext.Entry(productTransaction).State == System.Data.Entity.EntityState.Detached)
                {
                    dbContext.ProductTransactions.Add(productTransaction);
                }

                // SaveChanges never returns -1, so the else branch is not reached; failures
                // surface as exceptions.
                var savedPts = dbContext.SaveChanges();
                if (savedPts != -1)
                {
                    // SSCC is built from the pallet Id, which exists only after the first
                    // SaveChanges, hence the second save.
                    foreach (var pallet in prepallets)
                    {
                        // BuildSscc works from the pallet's database Id, and the barcode copies
                        // the result.
                        pallet.Sscc = ERP.Domain.Components.Utility.BuildSscc(pallet.Id, dbContext);
                        pallet.Barcode = pallet.Sscc;
                    }
                    dbContext.SaveChanges();
                    // Returns the Id of the transaction, whether it was new or reused.
                    return productTransaction.Id;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        ///     Aggiorna il counter con il successivo valore disponibile se il numero documento è '#######'
        /// </summary>
        public void SetDocumentNumber(ErpDatabaseContainer dbContext)
        {
            // Only the placeholder number is replaced; a number that was already set is kept.
            if (Entity.DocumentNumber != "#######")
            {
                return; //Si può definire il documentnumber quando viene definito causale ordine, se non è stata definita si lascia il setdocumentnumber alla sola fase di save
            }
            //Si individua il CounterModel da utilizzare sulla base della causale ordine se individuata
            CounterModel counterModel = this.GetPurchaseOrderReasonCounterModel(dbContext); // Si tenta di ottenere un counter per la causale ordine

            if (counterModel == null) // Non è stata individuata una causale ordine o non esiste un counter per quella causale
            {
                counterModel = CountersViewModel.GetCounter("PurchaseOrders", dbContext); // Si individua un counter generico per tutte le causali
            }

            // When neither counter is found, the placeholder number stays on the entity and is
            // stored as it is.
            if (counterModel != null)
            {
                // The counter's entity is assigned to the order before the number is drawn from
                // it.
                Entity.Counter = counterModel.Entity;
                if (string.IsNullOrEmpty(Entity.DocumentNumber) || Entity.DocumentNumber == EmptyDocumentNumber)
                {
                    // Takes the next code from the counter and records which counter issued it.
                    Entity.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out var counterId);
                    // Stores the counter Id reported by GetNextAvailableCodeAndId, replacing the
                    // one set in InitializeProperties.
                    Entity.DocumentNumberCounterId = counterId;
                }
            }
         }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes every row through its own model before removing the order. A context is created
        /// and disposed here only when none is passed in.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var internalDbContextManagement = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalDbContextManagement = true;
            }

            // First throws when no order has the Id. The rows are included so that each one can be
            // deleted through its own model.
            var entity = dbContext.PurchaseOrders.Include("PurchaseOrderRows").Where(x => x.Id == id).First();

            // ToList copies the rows first, because deleting through the row models may change the
            // navigation collection while the loop runs.
            foreach (var entityRow in entity.PurchaseOrderRows.ToList())
            {
                // Each row model works on the same context and is disposed after its delete, so
                // its changes share this context with the order removal.
                using (var model = new PurchaseOrderRowModel(entityRow.Id, dbContext))
                {
                    model.Delete(dbContext);
                }
            }

            dbContext.PurchaseOrders.Remove(entity);

            // deletedCount includes every change written, rows too. The method returns true
            // whenever it is positive.
            var deletedCount = dbContext.SaveChanges();

            if (internalDbContextManagement)
            {
                dbContext.Dispose();
            }

            if (deletedCount > 0)
            {
                return true;
            }

            return false;
        }

        public override PurchaseOrder Duplicate(ErpDatabaseContainer dbContext)
        {
            // Only the entity's Id is used; the copy is read again from the database.
            return this.Duplicate(this.Entity.Id, dbContext);
        }

        public override PurchaseOrder Duplicate(PurchaseOrder entity, ErpDatabaseContainer dbContext = null)
        {
            // Only the passed entity's Id is used, so unsaved edits on it do not reach the copy.
            return this.Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Returns an untracked copy with Ids reset to 0, so saving it inserts new records. Request
        /// reference and sort flag are cleared, rows are reopened, and delivery, shipping and
        /// original dates are set to today.
        /// </summary>
        public override PurchaseOrder Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context a private one is opened for this read only.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // First throws when the order does not exist. Rows and arrivals are loaded untracked,
            // so resetting their Ids leaves the stored order untouched.
            var purchaseOrder = dbContext.PurchaseOrders.Where(x => x.Id == id).Include("PurchaseOrderRows.Arrivals").AsNoTracking().First();
            // Zero Ids and foreign keys make the order, its rows and their arrivals new inserts
            // once the copy is added to a context.
            purchaseOrder.Id = 0;
            purchaseOrder.PurchaseRequestReference = null;
            purchaseOrder.PurchaseRequestReferenceDate = null;
            purchaseOrder.IsSorted = false;

            foreach (var purchaseOrderRow in purchaseOrder.PurchaseOrderRows)
            {
                purchaseOrderRow.Id = 0;
                purchaseOrderRow.PurchaseOrderId = 0;
                purchaseOrderRow.IsClosed = false;

                // Every copied row gets today's date as its delivery date, replacing the source
                // dates.
                purchaseOrderRow.DeliveryDate = DateTime.Now.Date;
                foreach (var arrival in purchaseOrderRow.Arrivals)
                {
                    arrival.Id = 0;
                    arrival.PurchaseOrderRowId = 0;
                    arrival.ShippingDate = DateTime.Now.Date;
                    arrival.OriginalDate = DateTime.Now.Date;
                }
            }
            return purchaseOrder;
        }

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var mergedNotes = new List<Note>();
            if (!this.Entity.SupplierId.IsNullOrZero())
            {
                // Only rules whose note usage belongs to Supplier count, and each rule's NoteUsage
                // is read in memory.
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Supplier").Select(x => x.NoteUsageId).ToList();
                // Returns the live notes of those usages that are attached to this supplier. An
                // order without a supplier gives an empty list.
                mergedNotes = mergedNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == this.Entity.SupplierId).ToList()).ToList();
            }
            return mergedNotes;
        }

        public override bool Validate()
        {
            // Validators are created only when none is set, so a validator assigned earlier is
            // kept.
            if (this.Validator == null)
            {
                this.Validator = new PurchaseOrderValidator();
            }

            if (this.WarningValidator == null)
            {
                this.WarningValidator = new PurchaseOrderWarningValidator();
            }

            return base.Validate();
        }

        public static async System.Threading.Tasks.Task<string> Export(int id, string basePath = "")
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // Lazy loading stays on because the exporter reads navigation properties beyond
                // the includes.
                var purchaseOrder = dbContext.PurchaseOrders.Include("Supplier.Certification").Include("PurchaseOrderRows.Product").Include("PurchaseOrderRows.Arrivals").Where(x => x.Id == id).ToList().Select(x => new PurchaseOrderModel(x)).FirstOrDefault();
                var pdfExporter = new PdfExporter<PurchaseOrder>()
                {
                    DataSource = purchaseOrder
                };

                // Uses the first PDF template whose type item is named PurchaseOrder.
                var template = dbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "PurchaseOrder").AsNoTracking().ToList().FirstOrDefault();
                var pdfTemplateModel = new PdfTemplateModel(template);
                var tableId = purchaseOrder.Table.Id;
                var attachmentType = dbContext.AttachmentTypes.Where(x => x.EntityName == "PurchaseOrder" && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                var resultFilePath = "";
                // A Progress<int> with no handler is passed, so progress reports go nowhere.
                var syncProgress = new Progress<int>();
                if (string.IsNullOrEmpty(basePath))
                {
                    // With no path given, the attachment type's base folder is used, or null when
                    // none exists.
                    basePath = attachmentType?.AbsoluteBasePath;
                }
                // Returns the file path reported by the exporter for this order's PDF.
                resultFilePath = await Exporter.ExportTask<PurchaseOrder>(pdfExporter, pdfTemplateModel, basePath, null, syncProgress);
                
                return resultFilePath;
            }
        }

        public static int GetTableId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;
                // Returns 0 when no PurchaseOrder table record exists, where the Table property's
                // First() would throw.
                var tableId = dbContext.Tables.Where(x => x.EntityName == "PurchaseOrder").Select(x => x.Id).FirstOrDefault();
                return tableId;
            }
        }
    }
}
