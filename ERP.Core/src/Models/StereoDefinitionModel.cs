/*
 * Wraps a StereoDefinition entity for editing and keeps dependent values in step: picking a cutter
 * copies piece sizes from its tool, and coverage percentages and square-metre amounts are
 * recomputed from each other through M2Unit. Every setter writes to Entity first and then raises
 * change notifications for each property it touched. Deposit location changes are mirrored onto
 * SourceProductModel when one is attached. Lookups for additional fields and status text each open
 * their own short-lived context. Save and PurgeStereoDefinitionInks work on the caller's context
 * and stage changes without saving them. Duplicate builds an untracked copy whose keys are cleared
 * so it can be inserted as new rows.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class StereoDefinitionModel : BaseModel<StereoDefinition, IGenericTable<ITableField>>
    {
        #region Objects

        /// <summary>
        /// Only the CutterId setter and InitializeModel change this, so a loaded definition that
        /// has a cutter stays locked (false) until CutterId is set again.
        /// </summary>
        private bool _canEditPieceSizes;
        /// <summary>
        /// Optional link. When set, DepositLocationString and DepositLocationId also write into its
        /// entity and raise its notifications.
        /// </summary>
        public ProductModel SourceProductModel;

        #endregion Objects

        #region Properties

        public TableModel TableModel
        {
            // Builds a new wrapper on every read. The "as" cast passes null when Table is not the
            // concrete Table type.
            get { return new TableModel(Table as Table); }
        }

        public bool CanEditPieceSizes
        {
            get { return _canEditPieceSizes; }
            set
            {
                _canEditPieceSizes = value;
                NotifyPropertyChanged(nameof(CanEditPieceSizes));
            }
        }

        public int? CutterId
        {
            get { return Entity.CutterId; }
            set
            {
                Entity.CutterId = value;
                // Example: a cutter whose live tool has PieceSize1 400 and PieceSize2 300 gives
                // PieceWidth 400 and PieceLength 300, and the sizes become read-only.
                if (Entity.CutterId.IsNullOrZero() == false)
                {
                    // Opens a private context for each assignment, so setting this property hits
                    // the database every time.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // When no live tool exists for this product id, the sizes stay as they are
                        // and remain editable.
                        var tool = dbContext.Tools.FirstOrDefault(x => x.ProductId == Entity.CutterId && x.IsDeleted == false);
                        if (tool != null)
                        {
                            Entity.PieceWidth = tool.PieceSize1;
                            Entity.PieceLength = tool.PieceSize2;
                        }
                        CanEditPieceSizes = tool == null;
                    }
                }
                else
                {
                    // A null or zero cutter always unlocks the sizes and leaves the current values
                    // untouched.
                    CanEditPieceSizes = true;
                }

                NotifyPropertyChanged(nameof(CutterId));
            }
        }

        public decimal M2Unit
        {
            get
            {
                // Each size is divided by 1000 before the two are multiplied, and a missing size
                // counts as 0. Example: 500 and 200 give 0.5 × 0.2 = 0.1.
                return (Convert.ToDecimal(Entity.PieceWidth.GetValueOrDefault()) / 1000) * (Convert.ToDecimal(Entity.PieceLength.GetValueOrDefault()) / 1000);
            }
        }

        public decimal? PaintCoverage
        {
            get { return Entity.PaintCoverage; }
            set
            {
                Entity.PaintCoverage = value;
                // Coverage is treated as a percentage of M2Unit. Example: M2Unit 0.1 and coverage
                // 40 give 0.001 × 40 = 0.04. A null coverage makes M2Paint null.
                Entity.M2Paint = ((M2Unit / 100) * value);
                NotifyPropertyChanged(nameof(PaintCoverage));
                NotifyPropertyChanged(nameof(M2Paint));
            }
        }

        public decimal? M2Paint
        {
            get { return Entity.M2Paint; }
            set
            {
                Entity.M2Paint = value;
                decimal divisor = M2Unit / 100;
                // Inverse of the PaintCoverage setter: 0.04 / 0.001 gives back 40. When M2Unit is
                // 0, the division is skipped and PaintCoverage keeps its previous value.
                if (divisor > decimal.Zero)
                {
                    Entity.PaintCoverage = value / divisor;
                }

                NotifyPropertyChanged(nameof(M2Paint));
                NotifyPropertyChanged(nameof(PaintCoverage));
            }
        }

        public decimal? InkCoverage
        {
            get
            {
                return Entity.InkCoverage;
            }
            set
            {
                Entity.InkCoverage = value;
                // Same percentage rule as paint: M2Ink is M2Unit / 100 × InkCoverage.
                Entity.M2Ink = ((M2Unit / 100) * value);
                NotifyPropertyChanged(nameof(InkCoverage));
                NotifyPropertyChanged(nameof(M2Ink));
            }
        }
        public decimal? M2Ink
        {
            get { return Entity.M2Ink; }
            set
            {
                Entity.M2Ink = value;
                decimal divisor = M2Unit / 100;
                // With zero area, InkCoverage is left unchanged instead of dividing by zero.
                if (divisor > decimal.Zero)
                {
                    Entity.InkCoverage = value / divisor;
                }

                NotifyPropertyChanged(nameof(M2Ink));
                NotifyPropertyChanged(nameof(InkCoverage));
            }
        }

        /// <summary>
        /// Ottiene campi aggiuntivi per nome
        /// </summary>
        public Dictionary<string, string> AdditionalFields
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Reads live values for this record and table, keyed by definition Name.
                    // ToDictionary throws ArgumentException if two live fields share a Name.
                    var fields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == Table.Id && x.RecordId == Entity.Id && x.IsDeleted == false)
                        .Include(nameof(AdditionalField.AdditionalFieldDefinition))
                        .ToList()
                        .ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value);
                    if (fields != null && fields.Any())
                    {
                        return fields;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Ottiene campi aggiuntivi per descrizione
        /// </summary>
        public Dictionary<string, string> CustomAdditionalFields
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same query as AdditionalFields but keyed by definition Description, so two
                    // fields with the same Description make ToDictionary throw.
                    var fields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == Table.Id && x.RecordId == Entity.Id && x.IsDeleted == false)
                        .Include(nameof(AdditionalField.AdditionalFieldDefinition))
                        .ToList()
                        .ToDictionary(x => x.AdditionalFieldDefinition.Description, x => x.Value);
                    if (fields != null && fields.Any())
                    {
                        return fields;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Ottiene campi aggiuntivi visualizzati nell'inpute originale
        /// </summary>
        public Dictionary<string, string> AdditionalFieldsWithComboBoxItemValue
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads combo-box items eagerly so the translation below needs no further
                    // queries. Rows are ordered by definition Sequence before insertion.
                    var fields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == Table.Id && x.RecordId == Entity.Id && x.IsDeleted == false)
                        .Include(nameof(AdditionalField.AdditionalFieldDefinition))
                        .Include("AdditionalFieldDefinition.ComboBox.ComboBoxItems")
                        .OrderBy(x => x.AdditionalFieldDefinition.Sequence)
                        .ToList();
                    var result = new Dictionary<string, string>();
                    if (fields.Any())
                    {
                        foreach (var @field in fields)
                        {
                            if (@field.AdditionalFieldDefinition.ComboBox != null)
                            {
                                // A combo-box field stores an item Name. It is shown as that
                                // item's NameResourceKey, and a value that matches no item becomes
                                // an empty string.
                                string value = _getComboboxValue(@field.AdditionalFieldDefinition.ComboBox.ComboBoxItems, @field.Value);
                                // Add throws if two fields share a definition Name.
                                result.Add(@field.AdditionalFieldDefinition.Name, value);
                            }
                            else
                            {
                                result.Add(@field.AdditionalFieldDefinition.Name, @field.Value);
                            }
                        }
                    }

                    if (result != null && result.Any())
                    {
                        return result;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Returns the NameResourceKey of the first item whose Name equals the stored value, or an
        /// empty string when there is none.
        /// </summary>
        private string _getComboboxValue(ObservableCollection<ComboBoxItem> comboboxes, string name)
        {
            string result = comboboxes.Where(x => x.Name == name)
                .Select(x => x.NameResourceKey).FirstOrDefault();
            return result ?? string.Empty;
        }

        public string SystemStatusDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Projects only the description text. A missing row, a missing status or a
                    // null description all end up as an empty string.
                    var statusDescr =
                        dbContext.StereoDefinitions.Where(x => x.Id == Entity.Id).Include(x => x.SystemStatus)
                            .Select(x => x.SystemStatus.Description).FirstOrDefault();
                    if (statusDescr != null)
                    {
                        return statusDescr;
                    }
                    return string.Empty;
                }
            }
        }

        public string DepositLocationString
        {
            // Reading has a side effect: an empty string stored in the entity is rewritten to null
            // before it is returned.
            get { if (string.IsNullOrEmpty(Entity.DepositLocationString)) Entity.DepositLocationString = null; return Entity.DepositLocationString; }
            set
            {
                // Empty input is kept as null on this entity.
                if (string.IsNullOrEmpty(value))
                {
                    Entity.DepositLocationString = null;
                }
                else
                {
                    Entity.DepositLocationString = value;
                }

                if (SourceProductModel != null)
                {
                    // The product receives the raw value, so an empty string reaches it unchanged
                    // even though this entity stores null.
                    SourceProductModel.Entity.LocationCode = value;
                    SourceProductModel.NotifyPropertyChanged("LocationCode");
                }

                NotifyPropertyChanged(nameof(DepositLocationString));
            }
        }

        public int? DepositLocationId
        {
            get { return Entity.DepositLocationId; }
            set
            {
                Entity.DepositLocationId = value;

                if (SourceProductModel != null)
                {
                    // Keeps the product's location id equal to this definition's whenever a
                    // product model is attached.
                    SourceProductModel.Entity.DepositLocationId = value;
                    SourceProductModel.NotifyPropertyChanged("DepositLocationId");
                }

                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        #endregion Properties

        #region Life Cycle

        public StereoDefinitionModel()
        {
        }

        public StereoDefinitionModel(int stereoDefinitionId, ErpDatabaseContainer dbContext)
            : base(stereoDefinitionId, dbContext)
        {
        }

        public StereoDefinitionModel(int stereoDefinitionId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(stereoDefinitionId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument gives a fresh StereoDefinition, so Entity is never null after this
        /// constructor.
        /// </summary>
        public StereoDefinitionModel(StereoDefinition entity = null)
            : base(entity ?? new StereoDefinition())
        {
        }

        #endregion Life Cycle

        #region Main Methods

        /// <summary>
        /// Compares staged inks with the stored ones through the caller's context. Inks with
        /// ProductId 0 are left out of the count, matching what PurgeStereoDefinitionInks drops on
        /// save.
        /// </summary>
        public bool AreInksEdited(ErpDatabaseContainer dbContext)
        {
            var originalInks = dbContext.StereoDefinitionInks.Where(x => x.StereoDefinitionId == Entity.Id && x.IsDeleted == false).ToList();
            // Example: 3 live stored inks against 3 in-memory inks with a product plus one
            // placeholder compare equal, so the per-ink check decides.
            if (originalInks.Count != Entity.StereoDefinitionInks.Where(x => x.ProductId != 0).Count())
            {
                return true;
            }

            // Every in-memory ink, placeholders included, is wrapped and asked whether it differs
            // from its stored row. The first difference returns true.
            var models = Entity.StereoDefinitionInks.Select(x => new StereoDefinitionInkModel(x)).ToList();

            foreach (var model in models)
            {
                if (model.IsEdited(dbContext))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion Main Methods

        #region Initializes

        /// <summary>
        /// Only ever unlocks. With a cutter present, CanEditPieceSizes keeps its default false.
        /// </summary>
        public override void InitializeModel()
        {
            base.InitializeModel();
            if (Entity.CutterId.IsNullOrZero())
            {
                CanEditPieceSizes = true;
            }
        }

        #endregion Initializes

        #region Validation

        /// <summary>
        /// Validators are created on first use and reused after that, so any validators set earlier
        /// are kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator is null)
            {
                Validator = new StereoDefinitionValidator();
            }

            if (WarningValidator is null)
            {
                WarningValidator = new StereoDefinitionWarningValidator();
            }

            return base.Validate();
        }

        #endregion Validation

        #region CRUD

        /// <summary>
        /// Matches by id alone, applies each include path, and returns a detached entity, or null
        /// when there is no row.
        /// </summary>
        public override StereoDefinition GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinition> dbSet = dbContext.StereoDefinitions;
                if (defaultIncludes is object)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<StereoDefinition> GetEntities(Expression<Func<StereoDefinition, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinition> dbSet = dbContext.StereoDefinitions;
                if (defaultIncludes is object)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed, so the caller gets a
                // materialised, untracked list.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override StereoDefinition Duplicate(ErpDatabaseContainer dbContext)
        {
            return Duplicate(Entity.Id, dbContext);
        }

        public override StereoDefinition Duplicate(StereoDefinition entity, ErpDatabaseContainer dbContext = null)
        {
            return Duplicate(entity.Id, dbContext);
        }

        public override StereoDefinition Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context a private one is opened for this read only; no live definition
            // with this id gives null.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // Loads the graph untracked, so clearing keys below cannot touch rows tracked by the
            // context. Deleted rows are excluded.
            var entity = dbContext.StereoDefinitions.Include(nameof(StereoDefinition.StereoDefinitionInks))
                      .Include(nameof(StereoDefinition.StereoDefinitionComponents))
                      .Include(nameof(StereoDefinition.AlternativeStereoDefinitions))
                      .Where(x => x.Id == id && x.IsDeleted == false)
                      .AsNoTracking().FirstOrDefault();
            if (entity == null)
                return null;

            // Zero keys make EF treat the copy and its children as new rows. ProductId is cleared
            // too, so the copy is not tied to the source product.
            entity.Id = 0;
            entity.ProductId = 0;
            // Every ink loses its keys, deleted or not.
            foreach (var ink in entity.StereoDefinitionInks)
            {
                ink.Id = 0;
                ink.StereoDefinitionId = 0;
            }

            foreach (var ink in entity.StereoDefinitionComponents.Where(x => x.IsDeleted == false))
            {
                ink.Id = 0;
                ink.StereoDefinitionId = 0;
            }

            // ToList takes a snapshot first, because removing from a collection while enumerating
            // it throws.
            foreach (var ink in entity.StereoDefinitionComponents.Where(x => x.IsDeleted == true).ToList())
            {
                entity.StereoDefinitionComponents.Remove(ink);
            }

            // Only live alternatives have their keys cleared. Deleted ones keep their original
            // ids.
            foreach (var def in entity.AlternativeStereoDefinitions.Where(x => x.IsDeleted == false))
            {
                def.Id = 0;
                def.StereoDefinitionId = 0;
            }

            return entity;
        }

        public override StereoDefinition Save(ErpDatabaseContainer dbContext)
        {
            // Placeholder inks are removed first. Otherwise Add would stage them with the rest of
            // the graph.
            PurgeStereoDefinitionInks(dbContext);
            // Add marks a detached entity and its reachable detached children as Added. Nothing is
            // written until the caller saves the context.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.StereoDefinitions.Add(Entity);
            }
            return Entity;
        }

        public void PurgeStereoDefinitionInks(ErpDatabaseContainer dbContext)
        {
            // An ink with ProductId 0 means no product was chosen for that row.
            var entitiesToDelete = Entity.StereoDefinitionInks.Where(x => x.ProductId == 0).ToList();
            foreach (var ink in entitiesToDelete)
            {
                Entity.StereoDefinitionInks.Remove(ink);
                // An ink the context has never seen is only dropped from the collection. Stored
                // inks and inks already staged as Added are also removed from the set, so they get
                // deleted or unstaged.
                if (ink.IsNew == false || dbContext.Entry(ink).State == EntityState.Added)
                {
                    dbContext.Set<StereoDefinitionInk>().Remove(ink);
                }
            }
        }

        #endregion CRUD
    }
}
