/*
 * Editable model for a machine adjustment entity, with its child adjustments, its chain of parent
 * adjustments and its display strings. Lookups such as the metadata table and the combo-box labels
 * each open their own short-lived context on the selected connection string. Reads are
 * AsNoTracking, so returned entities are detached and Save adds them to the caller's context. The
 * child collection and the table row are built on first read and cached on the instance;
 * ClearChildren drops the cached children so the next read rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class MachineAdjustmentModel : BaseModel<MachineAdjustment, IGenericTable<ITableField>>
    {
        private bool _isExpanded;
        private IGenericTable<ITableField> _table;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// Exposes the entity's MinimumProductionTime scaled by 60 as a whole number, storing it
        /// back divided by 60 with two decimals, so a round trip can shift the value slightly.
        /// </summary>
        public int? MinimumProductionTime
        {
            get
            {
                // Multiplies by 60 and rounds to the nearest integer with the default banker's
                // rounding, e.g. 1.67 gives 100.2 and returns 100.
                return !Entity.MinimumProductionTime.HasValue ? (int?)null : Convert.ToInt32(Math.Round(Entity.MinimumProductionTime.Value * 60));
            }
            set
            {
                // Divides by 60 as float, keeps four decimals by truncation, then rounds to two,
                // e.g. 100 gives 1.66666, truncated to 1.6666, stored as 1.67.
                if (!value.HasValue)
                    Entity.MinimumProductionTime = null;
                else
                    Entity.MinimumProductionTime =
                        Math.Round(Convert.ToDecimal(Math.Truncate(value.Value / 60f * 10000f) / 10000), 2);

                NotifyPropertyChanged(nameof(MinimumProductionTime));
            }
        }

        /// <summary>
        /// Loaded once per instance from the Tables set by EntityName and cached; First throws if
        /// no row matches.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the row outlives this context, which is
                        // disposed before the cached table is used.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "MachineAdjustment").First();
                    }
                        
                }

                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every read; the as cast passes null if Table is not a
        /// Database.Table.
        /// </summary>
        public TableModel TableModel
        {
            get => new TableModel(Table as Database.Table);
        }

        private ObservableCollection<MachineAdjustmentModel> _childrenMachineAdjustments;
        public ObservableCollection<MachineAdjustmentModel> ChildrenMachineAdjustments
        {
            get
            {
                if (_childrenMachineAdjustments == null)
                {
                    // Skips deleted children, orders by Sequence and wraps each child entity in
                    // its own model; ToList runs the query before wrapping.
                    _childrenMachineAdjustments = new ObservableCollection<MachineAdjustmentModel>(Entity.ChildrenMachineAdjustments
                        .Where(x => !x.IsDeleted)
                        .OrderBy(x => x.Sequence)
                        .ToList()
                        .Select(x => new MachineAdjustmentModel(x)));
                }

                return _childrenMachineAdjustments;
            }
            set
            {
                _childrenMachineAdjustments = value;
                NotifyPropertyChanged(nameof(ChildrenMachineAdjustments));
            }
        }

        /// <summary>
        /// Dropping the cache and raising the change lets the next read rebuild the children from
        /// the entity's current collection.
        /// </summary>
        public void ClearChildren()
        {
            _childrenMachineAdjustments = null;
            NotifyPropertyChanged(nameof(ChildrenMachineAdjustments));
        }

        /// <summary>
        /// Returns this entity first, then its father, grandfather and so on up to the adjustment
        /// without a father.
        /// </summary>
        public List<MachineAdjustment> AncestorAdjustments
        {
            get
            {
                var ancestors = new List<MachineAdjustment>();
                ParseAncestorsAndGetFirst(Entity, ref ancestors);
                return ancestors;
            }
        }

        /// <summary>
        /// Appends each adjustment while walking up FatherMachineAdjustment recursively and returns
        /// the topmost one; the walk only reaches as far as the father references are loaded.
        /// </summary>
        public static MachineAdjustment ParseAncestorsAndGetFirst(MachineAdjustment machineAdjustment, ref List<MachineAdjustment> machineAdjustments)
        {
            machineAdjustments.Add(machineAdjustment);
            if (machineAdjustment.FatherMachineAdjustment == null)
                return machineAdjustment;

            return ParseAncestorsAndGetFirst(machineAdjustment.FatherMachineAdjustment, ref machineAdjustments);
        }

        public string AdjustmentConditionResourceKey
        {
            get
            {
                // Each read queries the combo-box items again and returns the item's
                // NameResourceKey, its Name when the key is null, or an empty string when no item
                // has that id.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var rowTypeComboBoxItem = dbContext.ComboBoxItems.Where(e => e.Id == Entity.AdjustmentConditionId).FirstOrDefault();
                    return rowTypeComboBoxItem != null ? rowTypeComboBoxItem.NameResourceKey ?? rowTypeComboBoxItem.Name : "";
                }
            }
        }

        /// <summary>
        /// Same lookup as the condition label, keyed by AdjustmentRelationId.
        /// </summary>
        public string AdjustmentRelationResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var rowTypeComboBoxItem = dbContext.ComboBoxItems.Where(e => e.Id == Entity.AdjustmentRelationId).FirstOrDefault();
                    return rowTypeComboBoxItem != null ? rowTypeComboBoxItem.NameResourceKey ?? rowTypeComboBoxItem.Name : "";
                }
            }
        }

        /// <summary>
        /// Same lookup as the condition label, keyed by AdjustmentValueTypeId.
        /// </summary>
        public string AdjustmentValueTypeResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var rowTypeComboBoxItem = dbContext.ComboBoxItems.Where(e => e.Id == Entity.AdjustmentValueTypeId).FirstOrDefault();
                    return rowTypeComboBoxItem != null ? rowTypeComboBoxItem.NameResourceKey ?? rowTypeComboBoxItem.Name : "";
                }
            }
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-entity constructor, so
        /// no new MachineAdjustment is created.
        /// </summary>
        public MachineAdjustmentModel() { }


        public MachineAdjustmentModel(int machineAdjustmentId, ErpDatabaseContainer dbContext)
            : base(machineAdjustmentId, dbContext) { }

        public MachineAdjustmentModel(int machineAdjustmentId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(machineAdjustmentId, dbContext, includes) { }
        
        public MachineAdjustmentModel(MachineAdjustment entity = null)
            : base(entity ?? new MachineAdjustment()) { }


        /// <summary>
        /// Applies each include path in turn and returns a detached entity, or null when the id is
        /// not found.
        /// </summary>
        public override MachineAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineAdjustment> entities = dbContext.MachineAdjustments;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MachineAdjustment> GetEntities(System.Linq.Expressions.Expression<Func<MachineAdjustment, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MachineAdjustment> entities = dbContext.MachineAdjustments;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // ToList runs the query while the context is still open, since it is disposed on
                // return.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Adds the entity only when the caller's context does not track it yet; an entity already
        /// tracked is written through the context's change tracking.
        /// </summary>
        public override MachineAdjustment Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.MachineAdjustments.Add(Entity);

            var savedChangesCount = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (savedChangesCount > 0)
                return Entity;

            // Returning null means SaveChanges wrote nothing, for example when a tracked entity
            // had no changes.
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id through the id overload, using the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Set to true only when this method creates its own context, so that only such a
            // context is disposed here.
            var isContextSupplied = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isContextSupplied = true;
            }

            // Loads the children with the row so the context tracks them during the removal; First
            // throws when the id does not exist.
            var machineAdjustments = dbContext.MachineAdjustments.Include("ChildrenMachineAdjustments").Where(x => x.Id == id).First();

            dbContext.MachineAdjustments.Remove(machineAdjustments);

            var savedChangesCount = dbContext.SaveChanges();

            if (isContextSupplied)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (savedChangesCount > 0)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // Creates the adjustment validator on first use, and the base validation then runs
            // with it.
            if (Validator is null)
                Validator = new MachineAdjustmentValidator();

            return base.Validate();
        }
    }
}
