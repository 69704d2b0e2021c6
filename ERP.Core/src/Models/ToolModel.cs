/*
 * Wraps a Tool entity for editing and display. Property setters write to the entity, keep derived
 * values in step and raise change notifications, while a handler on the entity's own
 * PropertyChanged fills sheet sizes and the pallet quantity as their inputs change. Read-only
 * lookup properties open a short-lived database context on each read to turn detail ids and
 * additional fields into display text. The handler is attached only in InitializeModel. Loading,
 * duplicating and deleting use either the caller's context or one created and disposed inside the
 * call, while Save only queues a detached entity for the caller's SaveChanges.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using Infralution.Localization.Wpf;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using GlobalResources = Infralution.Localization.Wpf.Properties.Resources;
using Convert = System.Convert;
using ERP.Core.ViewModels;
using System.Collections.ObjectModel;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for one tool record, holding the Tool entity in Entity and exposing computed,
    /// localized and cross-linked views of it for binding.
    /// </summary>
    public class ToolModel : BaseModel<Tool, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Created on first read of PalletTypesEditableListViewModel and reused afterwards, so
        /// every caller shares one list view model per tool model.
        /// </summary>
        private PalletTypesEditableListViewModel _palletTypesEditableListViewModel;
        /// <summary>
        /// Tracks whether quantity per pallet may be typed by hand. It is true only while
        /// QuantityPerBundle, BundlesPerLayer and LayersPerPallet are all null, because otherwise
        /// the quantity is computed from them.
        /// </summary>
        private bool _isQuantityPerPalletEnabled;
        /// <summary>
        /// When set, location edits made here are also written to this product model's entity, and
        /// that model raises its own change notifications.
        /// </summary>
        public ProductModel SourceProductModel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Builds a new TableModel around Table on every read, so no state is kept between reads.
        /// If Table is not a Table instance, the cast yields null.
        /// </summary>
        public TableModel TableModel
        {
            get
            {
                return new TableModel(Table as Table);
            }
        }
        public PalletTypesEditableListViewModel PalletTypesEditableListViewModel
        {
            get
            {
                // The false argument is passed only on first creation. Later reads return the
                // cached instance unchanged.
                this._palletTypesEditableListViewModel = this._palletTypesEditableListViewModel ?? new PalletTypesEditableListViewModel(false);
                return this._palletTypesEditableListViewModel;
            }
        }
        public int? PalletTypeId
        {
            get
            {
                return this.Entity.PalletTypeId;
            }
            set
            {
                // The id is stored first so that the lookup below reads the new value from the
                // entity.
                this.Entity.PalletTypeId = value;

                // Looks up the chosen pallet type in the application-wide context. A null id or an
                // id with no matching row gives null here.
                PalletType selectedPalletType = App.DatabaseContext.PalletTypes.FirstOrDefault(x => x.Id == this.Entity.PalletTypeId);

                if (selectedPalletType != null)
                {
                    // Copies the pallet's dimensions onto the tool, so the overall pallet size
                    // always follows the selected type. For example, a type of width 800 and
                    // length 1200 sets those two values.
                    this.Entity.PalletOverallWidth = selectedPalletType.Width;
                    this.Entity.PalletOverallLength = selectedPalletType.Length;
                }
                else
                {
                    // Without a matching pallet type, both overall dimensions are cleared rather
                    // than left at the previous type's values.
                    this.Entity.PalletOverallWidth = null;
                    this.Entity.PalletOverallLength = null;
                }

                // Only PalletTypeId is announced here, so bindings on the overall width and length
                // see the new values only through a later refresh.
                NotifyPropertyChanged();
            }
        }

        public bool IsQuantityPerPalletEnabled
        {
            get
            {
                return this._isQuantityPerPalletEnabled;
            }
            set
            {
                this._isQuantityPerPalletEnabled = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Total output per sheet. Setting it directly resets the split to Output1 = total and
        /// Output2 = 1. Setting Output1 or Output2 recomputes the total as their product.
        /// </summary>
        public int Output
        {
            get
            {
                return Entity.Output;
            }
            set
            {
                Entity.Output = value;

                // Zero is replaced by 1 so that the total, and the product it feeds, never start
                // at zero. Negative values pass through unchanged.
                if(Entity.Output == 0)
                {
                    Entity.Output = 1;
                }

                // Example: setting Output to 6 gives Output1 = 6 and Output2 = 1, which keeps the
                // rule Output = Output1 × Output2.
                Entity.Output1 = Entity.Output;
                Entity.Output2 = 1;

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Output1));
                NotifyPropertyChanged(nameof(Output2));
                // An empty property name tells WPF bindings that every property of this model may
                // have changed.
                NotifyPropertyChanged(string.Empty);
            }
        }

        public int Output1
        {
            get
            {
                return Entity.Output1;
            }
            set
            {
                Entity.Output1 = value;
                // Example: with Output2 at 2, setting Output1 to 3 makes Output 6. A zero factor
                // gives a total of 0 here, because the zero-to-one rule applies only in the Output
                // setter.
                Entity.Output = Entity.Output1 * Entity.Output2;

                NotifyPropertyChanged(nameof(Output));
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Output2));
                NotifyPropertyChanged(string.Empty);
            }
        }

        public int Output2
        {
            get
            {
                return Entity.Output2;
            }
            set
            {
                Entity.Output2 = value;
                // Mirrors the Output1 setter. With Output1 at 4, setting Output2 to 3 makes Output
                // 12.
                Entity.Output = Entity.Output1 * Entity.Output2;

                NotifyPropertyChanged(nameof(Output));
                NotifyPropertyChanged(nameof(Output1));
                NotifyPropertyChanged();
                NotifyPropertyChanged(string.Empty);
            }
        }

        public string HasExtractorsNameResourceKey
        {
            get
            {
                // Returns the localized Yes or No button text for a set flag, and an empty string
                // when the flag is null.
                if (this.Entity.ToolDetail.HasExtractors.HasValue)
                {
                    if (this.Entity.ToolDetail.HasExtractors.Value)
                    {
                        return GlobalResources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
                    }
                    else
                    {
                        return GlobalResources.ResourceManager.GetString("Default.Actions.No.Button.Text");
                    }
                }
                return string.Empty;
            }
        }

        public string BoxBodyNameResourceKey
        {
            get
            {
                // Each read opens and disposes its own ComboBoxItemModel, looks up the item by id,
                // and turns its Name into display text through App.Resources. A null id is looked
                // up as 0. The sibling properties below follow the same pattern for their own
                // detail ids.
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.BoxBodyId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string HiveNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.HiveProductId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string TopClosureNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.TopClosureId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string BottomClosureNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    // Unlike the neighbouring lookups, this one also turns a missing ToolDetail
                    // into id 0 before the lookup.
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail?.BottomClosureId ?? 0);

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string BottlesSchemaNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.BottlesSchemaId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string ObjectTypeNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.ObjectTypeId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }
        public string BottlesCapacitiesNameResourceKey
        {
            get
            {
                using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                {
                    var comboBoxItem = comboBoxItemModel.GetEntity(this.Entity.ToolDetail.BottleQuantityId.GetValueOrDefault());

                    if (comboBoxItem != null)
                    {
                        return App.Resources.GetByKey(comboBoxItem.Name);
                    }
                    return string.Empty;
                }
            }
        }

        public Dictionary<string, string> AdditionalFields
        {
            get
            {
                // Every read runs a fresh query in its own context. Only non-deleted values
                // belonging to this table and this record are returned.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var additionalFields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == this.Table.Id
                        && x.RecordId == this.Entity.Id
                        && !x.IsDeleted)
                        .Include(nameof(AdditionalFieldDefinition))
                        .ToList()
                        .ToDictionary(x => x.AdditionalFieldDefinition.Name, x => x.Value);

                    if (additionalFields != null && additionalFields.Any())
                    {
                        return additionalFields;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }
        public Dictionary<string, string> CustomAdditionalFields
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var additionalFields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == this.Table.Id
                        && x.RecordId == this.Entity.Id
                        && !x.IsDeleted)
                        .Include(nameof(AdditionalFieldDefinition))
                        .ToList()
                        .ToDictionary(x => x.AdditionalFieldDefinition.Description, x => x.Value);

                    if (additionalFields != null && additionalFields.Any())
                    {
                        return additionalFields;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }

        public Dictionary<string, string> AdditionalFieldsWithComboBoxItemValue
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var additionalFields = dbContext.AdditionalFields
                        .Where(x => x.AdditionalFieldDefinition.TableId == this.Table.Id
                        && x.RecordId == this.Entity.Id
                        && !x.IsDeleted)
                        .Include(nameof(AdditionalFieldDefinition))
                        .Include("AdditionalFieldDefinition.ComboBox.ComboBoxItems")
                        .OrderBy(x => x.AdditionalFieldDefinition.Sequence)
                        .ToList();

                    var output = new Dictionary<string, string>();
                    if (additionalFields.Any())
                    {
                        foreach (var additionalField in additionalFields)
                        {
                            // For fields backed by a combo box, the stored value is matched
                            // against item names and replaced by that item's NameResourceKey. An
                            // unmatched value becomes an empty string.
                            if (additionalField.AdditionalFieldDefinition.ComboBox != null)
                            {
                                var value = this._getComboboxValue(additionalField.AdditionalFieldDefinition.ComboBox.ComboBoxItems,
                                    additionalField.Value);
                                // Dictionary.Add throws if two fields share a definition name.
                                output.Add(additionalField.AdditionalFieldDefinition.Name, value);
                            }
                            else
                            {
                                output.Add(additionalField.AdditionalFieldDefinition.Name, additionalField.Value);
                            }
                        }
                    }
                    if (output != null && output.Any())
                    {
                        return output;
                    }
                    return new Dictionary<string, string>();
                }
            }
        }

        /// <summary>
        /// Returns the NameResourceKey of the first item whose Name equals the stored value. For
        /// example, a stored "A" matching an item named "A" yields that item's key. No match, or a
        /// null key, gives an empty string.
        /// </summary>
        private string _getComboboxValue(ObservableCollection<ComboBoxItem> comboboxes , string name)
        {
            var comboboxItem=comboboxes.Where(x=>x.Name==name)
                .Select(x => x.NameResourceKey)
                .FirstOrDefault();
            if(comboboxItem!=null)
            {
                return comboboxItem;
            }
            return string.Empty;
        }

        public string SystemStatusDescription
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Looks up the tool by Entity.Id in a fresh context and reads only the status
                    // description. A missing tool or a null description falls through to an empty
                    // string.
                    var systemStatus = dbContext.Tools
                        .Where(x => x.Id == this.Entity.Id)
                        .Include(nameof(Tool.SystemStatus))
                        .Select(x => x.SystemStatus.Description)
                        .FirstOrDefault();

                    if (systemStatus != null)
                    {
                        
                        return systemStatus;
                    }
                    return string.Empty;
                }
            }
        }

        public string DepositLocationString
        {
            get
            {
                // Reading normalizes an empty string on the entity to null, so even the getter can
                // change the entity.
                if (string.IsNullOrEmpty(Entity.DepositLocationString))
                {
                    Entity.DepositLocationString = null;
                }

                return Entity.DepositLocationString;
            }
            set
            {
                // The tool stores null in place of an empty string.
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
                    // The product receives value exactly as given, so an empty string reaches
                    // LocationCode unchanged.
                    SourceProductModel.Entity.LocationCode = value;
                    SourceProductModel.NotifyPropertyChanged(nameof(ProductModel.LocationCode));
                }
                NotifyPropertyChanged(nameof(DepositLocationString));
            }
        }

        public int? DepositLocationId
        {
            get
            {
                return Entity.DepositLocationId;
            }
            set
            {
                // Like DepositLocationString, the id is written to the tool and, when present,
                // copied to the source product, keeping the two records in step.
                Entity.DepositLocationId = value;

                if(SourceProductModel != null)
                {
                    SourceProductModel.Entity.DepositLocationId = value;
                    SourceProductModel.NotifyPropertyChanged(nameof(ProductModel.DepositLocationId));
                }

                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Default ctor
        /// </summary>
        public ToolModel()
            : base() { }

        /// <summary>
        /// Retrieve model from database
        /// </summary>
        /// <param name="toolId">
        /// Tool entity ID
        /// </param>
        /// <param name="dbContext">
        /// Database context
        /// </param>
        public ToolModel(int toolId, ErpDatabaseContainer dbContext)
            : base(toolId, dbContext) { }

        /// <summary>
        /// Retrieve model from database
        /// </summary>
        /// <param name="toolId">
        /// Tool ID
        /// </param>
        /// <param name="dbContext">
        /// Database context
        /// </param>
        /// <param name="includes">
        /// Child entities to eager load
        /// </param>
        public ToolModel(int toolId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(toolId, dbContext, includes) { }

        /// <summary>
        /// Constructor based on a provided Entity
        /// </summary>
        /// <param name="entity">
        /// Tool entity
        /// </param>
        public ToolModel(Tool entity = null)
            : base(entity ?? new Tool()) { }

        #endregion Constructors

        #region Methods

        public override void InitializeModel()
        {
            base.InitializeModel();

            // Starts editable only when none of the three pallet factors is set. This matches the
            // rule used later by _computeQuantityPerPallet.
            IsQuantityPerPalletEnabled = !Entity.QuantityPerBundle.HasValue && !Entity.BundlesPerLayer.HasValue && !Entity.LayersPerPallet.HasValue;

            // From here on, changes the entity reports to its own properties drive the derived
            // values below. Each call to this method adds one more subscription.
            Entity.PropertyChanged += OnEntityPropertyChanged;

            // A new tool with no output goes through the Output setter, which sets Output, Output1
            // and Output2 all to 1.
            if (Entity.IsNew && Output == 0)
            {
                Output = 1;
            }

        }

        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change to one of the three pallet factors recomputes the quantity per pallet.
            if (e.PropertyName == nameof(ToolModel.Entity.QuantityPerBundle))
            {
                _computeQuantityPerPallet();
            }
            if (e.PropertyName == nameof(ToolModel.Entity.BundlesPerLayer))
            {
                _computeQuantityPerPallet();
            }
            if (e.PropertyName == nameof(ToolModel.Entity.LayersPerPallet))
            {
                _computeQuantityPerPallet();
            }

            if (e.PropertyName == nameof(ToolModel.Entity.Output1))
            {
                // The net sheet size is derived only while empty or zero, so a value entered by
                // hand is never overwritten. Example: PieceSize1 = 50 and Output1 = 4 give
                // SheetNetSize1 = 200, and a null piece size gives 0.
                if (Entity.SheetNetSize1 == null || Entity.SheetNetSize1 == 0)
                {
                    Entity.SheetNetSize1 = Entity.PieceSize1.GetValueOrDefault() * Entity.Output1;
                }
            }

            if (e.PropertyName == nameof(ToolModel.Entity.Output2))
            {
                if (Entity.SheetNetSize2 == null || Entity.SheetNetSize2 == 0)
                {
                    Entity.SheetNetSize2 = Entity.PieceSize2.GetValueOrDefault() * Entity.Output2;
                }
            }

            if (e.PropertyName == nameof(ToolModel.Entity.Trim1))
            {
                // The gross size is also filled only while empty or zero. Example: SheetNetSize1 =
                // 200 and Trim1 = 10 give SheetGrossSize1 = 210.
                if (Entity.SheetGrossSize1 == null || Entity.SheetGrossSize1 == 0)
                {
                    Entity.SheetGrossSize1 = Entity.SheetNetSize1.GetValueOrDefault() + Entity.Trim1;
                }
            }

            if (e.PropertyName == nameof(ToolModel.Entity.Trim2))
            {
                if (Entity.SheetGrossSize2 == null || Entity.SheetGrossSize2 == 0)
                {
                    Entity.SheetGrossSize2 = Entity.SheetNetSize2.GetValueOrDefault() + Entity.Trim2;
                }
            }

            // Announces Entity after every reported change, whether or not a derived value was
            // written, so bindings through Entity refresh.
            NotifyPropertyChanged("Entity");
        }

        /// <summary>
        /// Multiplies together whichever of the three factors are set. Example: 10 per bundle, 4
        /// bundles per layer and no layer count give 40. With none set, the quantity becomes null
        /// and is reopened for manual entry.
        /// </summary>
        private void _computeQuantityPerPallet()
        {
            int computedValue = 1;

            bool isSet = false;

            if (this.Entity.QuantityPerBundle != null)
            {
                computedValue *= this.Entity.QuantityPerBundle.Value;
                isSet = true;
            }
            if (this.Entity.BundlesPerLayer != null)
            {
                computedValue *= this.Entity.BundlesPerLayer.Value;
                isSet = true;
            }
            if (this.Entity.LayersPerPallet != null)
            {
                computedValue *= this.Entity.LayersPerPallet.Value;
                isSet = true;
            }
            // The cast to int? is needed so that both branches of the conditional share a nullable
            // type.
            this.Entity.QuantityPerPallet = isSet ? computedValue : (int?)null;
            this.IsQuantityPerPalletEnabled = !isSet;
            // The IsQuantityPerPalletEnabled setter already raises this notification, so it is
            // raised twice.
            NotifyPropertyChanged(nameof(IsQuantityPerPalletEnabled));
        }

        /// <summary>
        /// Get model from database
        /// </summary>
        /// <param name="id">
        /// </param>
        /// <param name="defaultIncludes">
        /// </param>
        /// <returns>
        /// </returns>
        public override Tool GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // ToolDetail is always loaded, which the detail-based lookup properties need.
                // Extra includes are added on top of it.
                var queryable = dbContext.Tools.Include(nameof(Tool.ToolDetail));

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }
                return queryable
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Get entities list from database, depending on the predicate specified
        /// </summary>
        /// <param name="predicate">
        /// </param>
        /// <param name="defaultIncludes">
        /// </param>
        /// <returns>
        /// </returns>
        public override IEnumerable<Tool> GetEntities(System.Linq.Expressions.Expression<Func<Tool, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Unlike GetEntity, no child entities are loaded unless they are named in
                // defaultIncludes.
                var queryable = dbContext.Tools.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // Query
                return queryable
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        /// <summary>
        /// Duplicate the current tool
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override Tool Duplicate(ErpDatabaseContainer dbContext)
        {
            // Copies the stored row for this entity's id, not the in-memory entity, so unsaved
            // edits are not carried over.
            return Duplicate(Entity.Id, dbContext);
        }

        /// <summary>
        /// Duplicate a tool based on the provided id
        /// </summary>
        /// <param name="id">
        /// Tool Id
        /// </param>
        /// <returns>
        /// Duplicate tool
        /// </returns>
        public override Tool Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context, the method calls itself with one it owns, and that context is
            // disposed once the copy is loaded.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // Loaded untracked, so changing the key below does not alter the original row in the
            // context. Null is returned for an unknown id.
            var duplicate = dbContext.Tools.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            if (duplicate == null)
                return null;
            // A zero Id makes a later save insert a new row. A zero ProductId leaves the copy to
            // be attached to a product by the caller.
            duplicate.Id = 0;
            duplicate.ProductId = 0;

            return duplicate;
        }
        /// <summary>
        /// Duplicate provided entity
        /// </summary>
        /// <param name="entity">
        /// Tool entity to duplicate
        /// </param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override Tool Duplicate(Tool entity, ErpDatabaseContainer dbContext = null)
        {
            // Goes back to the database by the entity's id, so changes in entity that are not
            // saved are ignored.
            return Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Entity data validation For Error
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Get entity validator
            if (this.Validator == null)
            {
                // Validators are created only when unset, so any validator assigned beforehand is
                // kept, and both exist before base.Validate runs.
                this.Validator = new ToolValidator();
            }

            // Get entity warning validator
            if (this.WarningValidator == null)
            {
                this.WarningValidator = new ToolWarningValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Save entity into the database
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override Tool Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added. An entity the context already tracks keeps its
            // state. Nothing is written until the caller calls SaveChanges on dbContext.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.Tools.Add(this.Entity);
            }
            return this.Entity;
        }

        /// <summary>
        /// Delete the Tool by Id
        /// </summary>
        /// <param name="id">
        /// Tool ID
        /// </param>
        /// <returns>
        /// True if any row was affected
        /// </returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Remembers whether this call created the context, so that only a context it owns is
            // disposed.
            var contextGenerated = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                contextGenerated = true;
            }

            // ToolMachines and ToolDetail are loaded into the context so that removing the tool
            // also acts on those loaded rows. First throws when no tool has the id.
            var entity = dbContext.Tools.Include(nameof(Tool.ToolMachines)).Include(nameof(Tool.ToolDetail)).Where(x => x.Id == id).First();

            dbContext.Tools.Remove(entity);
            // Changes are saved here, unlike Save, so any other changes pending on a caller's
            // context are committed by this call too.
            var result = dbContext.SaveChanges();

            if (contextGenerated)
            {
                // A context passed in by the caller is left open for the caller to dispose.
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0;

        }

        #endregion Methods
    }
}
