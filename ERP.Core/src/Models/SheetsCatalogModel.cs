/*
 * Wraps one sheets catalog record for editing, pricing and e-mailing. Setting the customer, cost
 * level or dates writes to the entity and raises change notices for the four cost tables. Each
 * cost table is rebuilt from a fresh database context on every read, one query per paper type or
 * flute, and reads the selected cost level, dates and customer. The paper type and flute lists it
 * loops over are loaded once and kept until their setters clear them. Loading, saving, deleting
 * and duplicating use either a caller's context or a short-lived one of their own.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;

namespace ERP.Core.Models
{
    public class SheetsCatalogModel : BaseModel<SheetsCatalog, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Looks up the table row whose entity name is "SheetsCatalog" on first read and caches it,
        /// so later reads skip the database; First throws if no such row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                var table = _table;
                if (table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row is not tied to this context, which
                        // is disposed before the row is returned.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        table = dbContext.Tables.Where(x => x.EntityName == "SheetsCatalog").First();
                        _table = table;
                    }
                }
                return table;
            }
        }

        /// <summary>
        /// Builds a new wrapper on every read; the cast yields null if Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public int CustomerId
        {
            get { return Entity.CustomerId; }
            // For a non-zero customer, copies the customer's currency (0 when it has none) and
            // starts the new catalog the day after that customer's latest non-deleted catalog
            // expires. For example, if that catalog expires on the 31st, both dates become the 1st
            // of the next month. With no earlier catalog, both dates become today.
            set
            {
                Entity.CustomerId = value;

                // Get customer currency and dates
                if (value.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no customer has this id.
                        Entity.CurrencyId = dbContext.Customers
                            .Where(x => x.Id == Entity.CustomerId)
                            .Select(x => x.CurrencyId)
                            .First().GetValueOrDefault();

                        var lastRecord = dbContext.SheetsCatalogs.Where(x => x.CustomerId == Entity.CustomerId && x.IsDeleted == false)
                            .OrderByDescending(x => x.ExpirationDate)
                            .FirstOrDefault();
                        // Goes through the property setters, not the entity, so the cost tables
                        // are re-announced for the new dates.
                        EffectiveDate = (lastRecord != null) ? lastRecord.ExpirationDate.AddDays(1).Date : DateTime.Now.Date;
                        ExpirationDate = EffectiveDate;
                    }
                }

                NotifyPropertyChanged();
            }
        }

        public int CostId
        {
            get { return Entity.CostId; }
            // All four cost tables read Entity.CostId, so each is re-announced to make bound views
            // query again.
            set
            {
                Entity.CostId = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PaperCosts));
                NotifyPropertyChanged(nameof(FluteTransformationCosts));
                NotifyPropertyChanged(nameof(FluteTransportCosts));
                NotifyPropertyChanged(nameof(PaperAdditionalCosts));
            }
        }

        public DateTime EffectiveDate
        {
            get { return Entity.EffectiveDate; }
            // The cost tables filter on the catalog dates, so they are re-announced with each
            // change.
            set
            {
                Entity.EffectiveDate = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PaperCosts));
                NotifyPropertyChanged(nameof(FluteTransformationCosts));
                NotifyPropertyChanged(nameof(FluteTransportCosts));
                NotifyPropertyChanged(nameof(PaperAdditionalCosts));
            }
        }

        public DateTime ExpirationDate
        {
            get { return Entity.ExpirationDate; }
            set
            {
                Entity.ExpirationDate = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(PaperCosts));
                NotifyPropertyChanged(nameof(FluteTransformationCosts));
                NotifyPropertyChanged(nameof(FluteTransportCosts));
                NotifyPropertyChanged(nameof(PaperAdditionalCosts));
            }
        }

        private ObservableCollection<object> _activeFilters;
        /// <summary>
        /// Created on first read and then shared; it holds both flute and paper type filter
        /// objects.
        /// </summary>
        public ObservableCollection<object> ActiveFilters
        {
            get
            {
                if (_activeFilters == null)
                {
                    _activeFilters = new ObservableCollection<object>();
                }
                return _activeFilters;
            }
        }

        /// <summary>
        /// Returns a new snapshot on each read, so adding to or removing from the result leaves
        /// ActiveFilters unchanged.
        /// </summary>
        public ObservableCollection<object> ActiveFluteFilters
        {
            get
            {
                return new ObservableCollection<object>(ActiveFilters.Where(x => x is FluteDefinitionModel).ToList());
            }
        }

        public ObservableCollection<object> ActivePaperTypeFilters
        {
            get
            {
                return new ObservableCollection<object>(ActiveFilters.Where(x => x is PaperTypeModel).ToList());
            }
        }

        private List<FluteDefinitionModel> _fluteDefinitionModels;
        /// <summary>
        /// Loads every non-deleted flute definition once and wraps each in its own model. The
        /// temporary model used for the query is disposed after the list is built.
        /// </summary>
        public List<FluteDefinitionModel> FluteDefinitionModels
        {
            get
            {
                if (_fluteDefinitionModels == null)
                {
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        _fluteDefinitionModels = fluteDefinitionModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new FluteDefinitionModel(x))
                            .ToList();
                    }
                }

                return _fluteDefinitionModels;
            }
            // The assigned value is ignored: any assignment clears the cache, and the next read
            // reloads from the database.
            set
            {
                _fluteDefinitionModels = null;
                NotifyPropertyChanged();
            }
        }

        private List<PaperTypeModel> _paperTypeModels;
        /// <summary>
        /// Loads the non-deleted paper types once, in the same way as FluteDefinitionModels.
        /// </summary>
        public List<PaperTypeModel> PaperTypeModels
        {
            get
            {
                if (_paperTypeModels == null)
                {
                    using (var paperTypeModel = new PaperTypeModel())
                    {
                        _paperTypeModels = paperTypeModel
                        .GetEntities(x => !x.IsDeleted)
                        .Select(x => new PaperTypeModel(x))
                        .ToList();
                    }
                }

                return _paperTypeModels;
            }
            // Any assignment, including null, only clears the cache for a reload.
            set
            {
                _paperTypeModels = null;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gives each paper type a cost per ton and a cost per square metre at the selected cost
        /// level. Both values are null when no catalog covers the whole catalog period or when the
        /// cost level matches none of the four.
        /// </summary>
        public Dictionary<PaperTypeModel, Dictionary<string, decimal?>> PaperCosts
        {
            get
            {
                // Construct dictionary
                var returnDictionary = new Dictionary<PaperTypeModel, Dictionary<string, decimal?>>();

                var ct = 1000;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var paperTypeModel in PaperTypeModels)
                    {
                        // A catalog counts only if it starts on or before this catalog's effective
                        // date and ends on or after its expiration date, comparing days only. If
                        // several match, the first one returned is used.
                        var paperTypeCatalog = dbContext.PaperTypeCatalogs
                            .Where(x => x.IsDeleted == false
                            && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Entity.EffectiveDate)
                            && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(Entity.ExpirationDate)
                            && x.PaperTypeId == paperTypeModel.Entity.Id)
                            .FirstOrDefault();

                        var returnDictionaryItem = new Dictionary<string, decimal?>();
                        if (paperTypeCatalog != null)
                        {
                            // Get cost
                            decimal? paperCostToing = null;
                            decimal? paperCostMeter = null;

                            // Picks one of the four catalog price columns by cost level; any other
                            // CostId leaves the cost null.
                            if (Entity.CostId == CostModel.CostAId) paperCostToing = paperTypeCatalog.CostCatalogA;
                            else if (Entity.CostId == CostModel.CostBId) paperCostToing = paperTypeCatalog.CostCatalogB;
                            else if (Entity.CostId == CostModel.CostCId) paperCostToing = paperTypeCatalog.CostCatalogC;
                            else if (Entity.CostId == CostModel.CostDId) paperCostToing = paperTypeCatalog.CostCatalogD;

                            if (paperCostToing.HasValue)
                            {
                                // For example, a price of 800 and a grammage of 125 give 800 /
                                // 1000 × 0.125 = 0.1.
                                var gramage = (decimal)paperTypeModel.Entity.ActualGrammage / 1000;
                                paperCostMeter = (paperCostToing / ct) * gramage;
                            }

                            // Add cost by ton
                            returnDictionaryItem.Add("€\\T", paperCostToing);

                            // Add cost by meter
                            returnDictionaryItem.Add("€\\M2", paperCostMeter);
                        }
                        else
                        {
                            returnDictionaryItem.Add("€\\M2", null);
                            returnDictionaryItem.Add("€\\T", null);
                        }

                        // Keys are model instances from the cached PaperTypeModels list, so
                        // lookups need those same instances.
                        returnDictionary.Add(paperTypeModel, returnDictionaryItem);
                    }
                }

                // Return results
                return returnDictionary;
            }
        }

        /// <summary>
        /// Gives each flute a corrugator machine cost at the selected cost level: the sum of the
        /// fixed, variable and amortization costs. The cost is null when no matching machine
        /// catalog or cost row exists.
        /// </summary>
        public Dictionary<FluteDefinitionModel, decimal?> FluteTransformationCosts
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Obtenemos los costes de transformación del catálogo de máquinas
                    // Obtenemos los costes de máquina
                    var corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");

                    var returnDictionary = new Dictionary<FluteDefinitionModel, decimal?>();
                    foreach (var fluteDefinitionModel in FluteDefinitionModels)
                    {
                        decimal? cost = null;

                        // Buscamos el coste de máquina para el tipo de corrugador y coste seleccionado
                        var fluteMachineCatalog = dbContext.FluteMachineCatalogs
                            .Include(nameof(FluteMachineCatalog.FluteMachineCatalogCosts))
                            .Where(x => x.MachineCatalog.Machine.MachineGroupId == corrugator
                            && x.FluteId == fluteDefinitionModel.Entity.Id
                            && x.IsDeleted == false
                            && x.MachineCatalog.IsDeleted == false).FirstOrDefault();

                        if (fluteMachineCatalog != null)
                        {
                            var fluteMachineCatalogCost = fluteMachineCatalog.FluteMachineCatalogCosts
                                .Where(x => x.CostId == Entity.CostId && !x.IsDeleted)
                                .FirstOrDefault();

                            if (fluteMachineCatalogCost != null)
                            {
                                cost = fluteMachineCatalogCost.FixCost + fluteMachineCatalogCost.VariableCost + fluteMachineCatalogCost.AmortizationCost;
                            }
                        }

                        returnDictionary.Add(fluteDefinitionModel, cost);
                    }

                    return returnDictionary;
                }
            }
        }

        /// <summary>
        /// Gives each flute the transport cost stored for this catalog's customer, or null when
        /// there is none. Dates and cost level are not used.
        /// </summary>
        public Dictionary<FluteDefinitionModel, decimal?> FluteTransportCosts
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Obtenemos los costes de transporte del cliente por canal
                    var returnDictionary = new Dictionary<FluteDefinitionModel, decimal?>();
                    foreach (var fluteDefinitionModel in FluteDefinitionModels)
                    {
                        FluteTransportCost fluteTransportCost = dbContext.FluteTransportCosts
                            .Where(x => x.FluteId == fluteDefinitionModel.Entity.Id && x.CustomerId == Entity.CustomerId && !x.IsDeleted)
                            .FirstOrDefault();

                        decimal? cost = null;
                        if (fluteTransportCost != null)
                        {
                            cost = fluteTransportCost.Cost;
                        }

                        returnDictionary.Add(fluteDefinitionModel, cost);
                    }

                    return returnDictionary;
                }
            }
        }

        /// <summary>
        /// Gives each flute its first non-deleted additional paper cost record, or null. Customer,
        /// dates and cost level do not filter it.
        /// </summary>
        public Dictionary<FluteDefinitionModel, PaperAdditionalCost> PaperAdditionalCosts
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Obtenemos los costes adicionales de papel por canal
                    var returnDictionary = new Dictionary<FluteDefinitionModel, PaperAdditionalCost>();
                    foreach (var fluteDefinitionModel in FluteDefinitionModels)
                    {
                        PaperAdditionalCost fluteTransportCost = dbContext.PaperAdditionalCosts
                            .Where(x => x.FluteId == fluteDefinitionModel.Entity.Id && !x.IsDeleted)
                            .FirstOrDefault();

                        returnDictionary.Add(fluteDefinitionModel, fluteTransportCost);
                    }

                    return returnDictionary;
                }
            }
        }

        /// <summary>
        /// Every read queries the database and returns a new collection, so edits to it are not
        /// tracked or saved through this model.
        /// </summary>
        public ObservableCollection<SheetsCatalogRowModel> SheetsCatalogRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ToList runs the query before the rows are wrapped, so the model constructors
                    // and the QualityCode sort happen in memory.
                    return new ObservableCollection<SheetsCatalogRowModel>(dbContext.SheetsCatalogRows
                    .Where(x => x.SheetsCatalogId == Entity.Id && !x.IsDeleted)
                    .ToList()
                    .Select(x => new SheetsCatalogRowModel(x))
                    .OrderBy(x => x.QualityCode)
                    .ToList());
                }
            }
        }

        /// <summary>
        /// Keeps the rows whose own date range includes today, both ends inclusive; each read
        /// queries the rows again.
        /// </summary>
        public List<SheetsCatalogRowModel> ValidSheetsCatalogRowModels
        {
            get
            {
                return SheetsCatalogRowModels
                    .Where(x => x.Entity.EffectiveDate <= DateTime.Today && x.Entity.ExpirationDate >= DateTime.Today)
                    .ToList();
            }
        }

        private bool _isInternal;

        /// <summary>
        /// A plain in-memory flag; nothing here stores or reads it.
        /// </summary>
        public bool IsInternal
        {
            get { return _isInternal; }
            set { _isInternal = value; }
        }

        #region Constructors
        /// <summary>
        /// By overload resolution, new SheetsCatalogModel() binds to this overload rather than the
        /// optional-parameter one, so it does not set the default dates.
        /// </summary>
        public SheetsCatalogModel() { }

        public SheetsCatalogModel(int sheetsCatalogId, ErpDatabaseContainer dbContext) : base(sheetsCatalogId, dbContext)
        {
        }

        public SheetsCatalogModel(int sheetsCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(sheetsCatalogId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity becomes a new SheetsCatalog; new entities start and end today.
        /// </summary>
        public SheetsCatalogModel(SheetsCatalog entity = null) : base(entity ?? new SheetsCatalog())
        {
            if (Entity.IsNew)
            {
                Entity.EffectiveDate = DateTime.Today;
                Entity.ExpirationDate = DateTime.Today;
            }
        }
        #endregion

        /// <summary>
        /// Builds a customer e-mail for the catalog with files attached from the given paths.
        /// Returns null when the customer has no sales-catalog recipient, and in that case no
        /// attachment file is opened.
        /// </summary>
        public static EmailModel BuildEmail(ErpDatabaseContainer dbContext, SheetsCatalogItem item, List<String> attachmentList, string subject = "", string body = "")
        {
            // if the installation is customized, set default subject and body
            if (CustomizedCode.IsCalrafen())
            {
                if (string.IsNullOrEmpty(subject))
                {
                    subject = "Tarifa de precios " + item.CustomerCode + " - " + item.CustomerName1;
                }

                if (string.IsNullOrEmpty(body))
                {
                    body = "Apreciado cliente," + Environment.NewLine
                        + "A continuación le adjuntamos nuestra tarifa para su conocimiento y aprobación." + Environment.NewLine
                        + "Saludos." + Environment.NewLine
                        + "Cartonajes Ejemplo, S.L.";
                }
            }

            // Takes the recipients from the customer's address books for the sales catalog row and
            // the main e-mail type.
            var recipients = EmailModel.QueryAddressBooks(x => x.AddressBook.CustomerId == item.CustomerId,
                AddressBookModel.CustomerSalesCatalogRowId,
                AddressBookModel.EmailTypeId,
                dbContext);

            if (!recipients.Any()) return null;

            // create attachment list
            List<Attachment> attachments = new List<Attachment>();
            foreach (var attachment in attachmentList)
            {
                // Each attachment is built from a file path, so a missing or unreadable file makes
                // this throw.
                attachments.Add(new Attachment(attachment));
            }

            // Links the e-mail to this catalog record and names the PDF template to use.
            return new EmailModel(RecipientType.Customer,
                                  item.CustomerId,
                                  AddressBookModel.CustomerSalesCatalogRowId,
                                  new Email(subject,
                                            body,
                                            attachments),
                                  pdfTemplateName: "SheetsCatalog",
                                  fromEntityName: "SheetsCatalog",
                                  fromTableRecordId: item.Id);
        }

        /// <summary>
        /// Returns the main recipients, using the same query as BuildEmail.
        /// </summary>
        public static List<string> GetEmailRecipients(ErpDatabaseContainer dbContext, int customerId)
        {
            return EmailModel.QueryAddressBooks(x => x.AddressBook.CustomerId == customerId,
                AddressBookModel.CustomerSalesCatalogRowId,
                AddressBookModel.EmailTypeId,
                dbContext);
        }

        /// <summary>
        /// Same query as GetEmailRecipients but with the Cc e-mail type.
        /// </summary>
        public static List<string> GetEmailCcRecipients(ErpDatabaseContainer dbContext, int customerId)
        {
            return EmailModel.QueryAddressBooks(x => x.AddressBook.CustomerId == customerId,
                AddressBookModel.CustomerSalesCatalogRowId,
                AddressBookModel.EmailCcTypeId,
                dbContext);
        }

        #region Methods
        /// <summary>
        /// Applies each include path, then loads without tracking and returns null if the id is not
        /// found.
        /// </summary>
        public override SheetsCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalog> sheetsCatalogs = dbContext.SheetsCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        sheetsCatalogs = sheetsCatalogs.Include(defaultInclude);
                    }
                }

                return sheetsCatalogs.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query while the short-lived context is still open; the entities come
        /// back untracked.
        /// </summary>
        public override IEnumerable<SheetsCatalog> GetEntities(System.Linq.Expressions.Expression<Func<SheetsCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalog> sheetsCatalogs = dbContext.SheetsCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        sheetsCatalogs = sheetsCatalogs.Include(defaultInclude);
                    }
                }

                return sheetsCatalogs.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Works in the caller's context and leaves disposing it to the caller. A detached entity
        /// is added as new; an attached one is saved as the context tracks it.
        /// </summary>
        public override SheetsCatalog Save(ErpDatabaseContainer dbContext)
        {
            // If it doesn't exist, add the catalog to the collection
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SheetsCatalogs.Add(Entity);
            }

            int recordsAffected = dbContext.SaveChanges();
            // SaveChanges throws when it fails, so any count means success: child rows saved with
            // it count too, and a catalog with nothing left to write is already stored.
            if (recordsAffected >= 0)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <summary>
        /// Uses the given context, or creates one and disposes it afterwards. First throws if the
        /// id is not found.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var closeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                closeContext = true;
            }

            // Loads the rows and their formats together with the catalog, so the context handles
            // them in the same SaveChanges as the removal.
            var sheetsCatalog = dbContext.SheetsCatalogs
                .Include(nameof(SheetsCatalog.SheetsCatalogRows))
                .Include(nameof(SheetsCatalog.SheetsCatalogRows) + "." + nameof(SheetsCatalogRow.SheetsCatalogRowFormats))
                .Where(x => x.Id == id)
                .First();

            dbContext.SheetsCatalogs.Remove(sheetsCatalog);

            var recordsAffected = dbContext.SaveChanges();

            if (closeContext)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (recordsAffected > 0)
                return true;

            return false;
        }

        public override SheetsCatalog Duplicate(ErpDatabaseContainer dbContext) => Duplicate(Entity.Id, dbContext);

        public override SheetsCatalog Duplicate(SheetsCatalog entity, ErpDatabaseContainer dbContext = null) => Duplicate(entity.Id, dbContext);

        /// <summary>
        /// Returns an untracked copy of the catalog with its rows and formats, ready to be saved as
        /// new records. Nothing is written here, and a context this method creates is disposed
        /// before it returns.
        /// </summary>
        public override SheetsCatalog Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            var closeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                closeContext = true;
            }

            // AsNoTracking keeps the loaded graph detached, so resetting ids does not change the
            // stored records.
            var sheetsCatalog = dbContext.SheetsCatalogs
                    .AsNoTracking()
                    .Include(nameof(SheetsCatalog.SheetsCatalogRows) + "." + nameof(SheetsCatalogRow.SheetsCatalogRowFormats))
                    .Where(x => x.Id == id)
                    .First();
            // A zero id lets the copy be inserted as a new catalog when it is saved; the copy's
            // dates are reset to today.
            sheetsCatalog.Id = 0;
            sheetsCatalog.EffectiveDate = DateTime.Today;
            sheetsCatalog.ExpirationDate = DateTime.Today;

            foreach (var sheetsCatalogRow in sheetsCatalog.SheetsCatalogRows.Where(x => !x.IsDeleted))
            {
                sheetsCatalogRow.Id = 0;
                sheetsCatalogRow.EffectiveDate = DateTime.Today;
                sheetsCatalogRow.ExpirationDate = DateTime.Today;

                // Iteramos sobre los formatos de la fila
                foreach (var sheetsCatalogRowFormat in sheetsCatalogRow.SheetsCatalogRowFormats.Where(x => !x.IsDeleted))
                {
                    sheetsCatalogRowFormat.Id = 0;
                }
            }

            if (closeContext)
            {
                dbContext.Dispose();
            }

            return sheetsCatalog;
        }

        /// <summary>
        /// Creates the SheetsCatalogValidator on first use, then runs the base validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new SheetsCatalogValidator();

            return base.Validate();
        }
        #endregion
    }
}
