/*
 * Wraps one subcontractor work catalog adjustment row for binding, with its tree of children and
 * chain of ancestors, and reads, saves, deletes and validates such rows through Entity Framework.
 * Most reads open their own short-lived database context on the selected connection string, while
 * Save and the one-argument Delete use the caller's context. Child models are built once from the
 * entity's navigation collection and kept until ClearChildren drops them. Combo box lookups turn
 * the condition and relation ids into display text.
 */
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class SubcontractorWorkCatalogAdjustmentModel : BaseModel<SubcontractorWorkCatalogAdjustment, IGenericTable<ITableField>>
    {
        #region Attributes

        /// <summary>
        /// Expansion state of this node in a tree view; it has no database column and each change
        /// raises a property notification.
        /// </summary>
        private bool _isExpanded;
        private IGenericTable<ITableField> _table;
        private ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> _childrenSubcontractorWorkCatalogAdjustments;

        #endregion

        #region Properties

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        public int Sequence { get; set; }

        /// <summary>
        /// Looks up the metadata row whose EntityName matches the entity type once per model
        /// instance and then reuses it; First throws if no such row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)
                    {
                        Configuration =
                        {
                            LazyLoadingEnabled = false
                        }
                    })
                    {
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(
                            SubcontractorWorkCatalogAdjustment)).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read from the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        /// <summary>
        /// Wraps only children not marked deleted, sorted by Sequence, and builds the collection on
        /// first read; later reads return the same collection even if the entity's children change.
        /// </summary>
        public ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> ChildrenSubcontractorWorkCatalogAdjustments
        {
            get
            {
                if (_childrenSubcontractorWorkCatalogAdjustments == null)
                {
                    _childrenSubcontractorWorkCatalogAdjustments =
                        new ObservableCollection<SubcontractorWorkCatalogAdjustmentModel>(Entity.ChildrenSubcontractorWorkCatalogAdjustments.Where(x => x.IsDeleted == false).OrderBy(x=> x.Sequence).ToList().Select(x => new SubcontractorWorkCatalogAdjustmentModel(x)));

                }
                return _childrenSubcontractorWorkCatalogAdjustments;
            }
        }        

        /// <summary>
        /// Drops the cached child models and raises a change notification so bindings read the
        /// property again and it is rebuilt from the entity.
        /// </summary>
        public void ClearChildren()
        {
            _childrenSubcontractorWorkCatalogAdjustments = null;
            NotifyPropertyChanged("ChildrenSubcontractorWorkCatalogAdjustments");
        }

        /// <summary>
        /// Returns this entity first, then its father, then each further father up to the root, so
        /// the root is last.
        /// </summary>
        public List<SubcontractorWorkCatalogAdjustment> AncestorSubcontractorWorkCatalogAdjustment
        {
            get
            {
                var subcontractorWorkCatalogAdjustments = new List<SubcontractorWorkCatalogAdjustment>();
                ParseAncestorsAndGetFirst(Entity, ref subcontractorWorkCatalogAdjustments);
                return subcontractorWorkCatalogAdjustments;
            }
        }

        /// <summary>
        /// Adds the given node to the list, then follows FatherSubcontractorWorkCatalogAdjustment
        /// until it is null and returns that root; for C under B under A the list becomes C, B, A
        /// and A is returned.
        /// </summary>
        public static SubcontractorWorkCatalogAdjustment ParseAncestorsAndGetFirst(SubcontractorWorkCatalogAdjustment subcontractorWorkCatalogAdjustment, ref List<SubcontractorWorkCatalogAdjustment> subcontractorWorkCatalogAdjustments)
        {
            subcontractorWorkCatalogAdjustments.Add(subcontractorWorkCatalogAdjustment);
            if (subcontractorWorkCatalogAdjustment.FatherSubcontractorWorkCatalogAdjustment == null)
            {
                return subcontractorWorkCatalogAdjustment;
            }
            else
            {
                return ParseAncestorsAndGetFirst(subcontractorWorkCatalogAdjustment.FatherSubcontractorWorkCatalogAdjustment, ref subcontractorWorkCatalogAdjustments);
            }
        }

        #endregion

        #region Domain
        /// <summary>
        /// Opens a new context on every read, finds the combo box item with the entity's
        /// ConditionId and returns its resource text, falling back to its Name; if no item matches
        /// it returns an empty string.
        /// </summary>
        public string ConditionResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboboxItem = dbContext.ComboBoxItems.Where(
                        e => e.Id == Entity.ConditionId)
                        .FirstOrDefault();

                    if (comboboxItem != null)
                    {
                        return App.Resources.GetByKey(comboboxItem.NameResourceKey) ?? comboboxItem.Name;
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Works like ConditionResourceKey but looks up RelationId.
        /// </summary>
        public string RelationResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var comboboxItem = dbContext.ComboBoxItems.Where(
                        e => e.Id == Entity.RelationId)
                        .FirstOrDefault();

                    if (comboboxItem != null)
                    {
                        return App.Resources.GetByKey(comboboxItem.NameResourceKey) ?? comboboxItem.Name;
                    }
                    return string.Empty;
                }
            }
        }

        public SubcontractorWorkCatalogAdjustmentModel()
        {
        }

        public SubcontractorWorkCatalogAdjustmentModel(int subcontractorWorkCatalogAdjustmentId, ErpDatabaseContainer dbContext) : base(subcontractorWorkCatalogAdjustmentId, dbContext)
        {
        }

        public SubcontractorWorkCatalogAdjustmentModel(int subcontractorWorkCatalogAdjustmentId, ErpDatabaseContainer dbContext, List<string> includes) : base(subcontractorWorkCatalogAdjustmentId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity is replaced with a new empty one, so Entity is set after this constructor.
        /// </summary>
        public SubcontractorWorkCatalogAdjustmentModel(SubcontractorWorkCatalogAdjustment entity = null) : base(entity ?? new SubcontractorWorkCatalogAdjustment())
        {
        }

        /// <summary>
        /// Applies each include path, then reads with AsNoTracking, so the returned entity is not
        /// tracked by the disposed context; returns null when no row has the id.
        /// </summary>
        public override SubcontractorWorkCatalogAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SubcontractorWorkCatalogAdjustment> entities = dbContext.SubcontractorWorkCatalogAdjustments;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        entities = entities.Include(defaultInclude);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so the caller gets loaded,
        /// untracked entities.
        /// </summary>
        public override IEnumerable<SubcontractorWorkCatalogAdjustment> GetEntities(System.Linq.Expressions.Expression<System.Func<SubcontractorWorkCatalogAdjustment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SubcontractorWorkCatalogAdjustment> entities = dbContext.SubcontractorWorkCatalogAdjustments;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        entities = entities.Include(defaultInclude);
                    }
                }

                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// A detached entity is added as a new row; any other state is left for SaveChanges to
        /// handle in the caller's context. Returns null when SaveChanges writes no rows.
        /// </summary>
        public override SubcontractorWorkCatalogAdjustment Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.SubcontractorWorkCatalogAdjustments.Add(Entity);
            }
            var result = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            if (result > 0)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is created here and disposed after saving; a passed
        /// context stays open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }
            // Children are included so they are loaded into the context before the parent is
            // removed. First throws if no row has the id.
            var delete =
                dbContext.SubcontractorWorkCatalogAdjustments.Include("ChildrenSubcontractorWorkCatalogAdjustments")
                    .Where(x => x.Id == id)
                    .First();
            dbContext.SubcontractorWorkCatalogAdjustments.Remove(delete);

            var query = dbContext.SaveChanges();
            if (disposeDbContext)
            {
                dbContext.Dispose();
            }
            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (query > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the validator on first use, then lets the base class run it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new SubcontractorWorkCatalogAdjustmentValidator();
            }

            return base.Validate();
        }
        #endregion
    }
}
