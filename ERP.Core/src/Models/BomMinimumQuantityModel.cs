/*
 * Wraps a BomMinimumQuantity entity as a bindable tree node of minimum-quantity rules, where each
 * node reaches its father and lists its non-deleted children. Reads open their own short-lived
 * database contexts and return untracked entities. Save and Delete work inside a context passed in
 * by the caller, or, for Delete by id, one created for that call. Saving a new node stores its
 * depth in the tree as its Sequence. Validate attaches BomMinimumQuantityValidator on first use
 * before running the base validation, and duplication is not supported.
 */
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class BomMinimumQuantityModel : BaseModel<BomMinimumQuantity, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Backs the expand state of the node in a tree view; the setter raises a change
        /// notification so bound views follow it.
        /// </summary>
        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        public int Sequence { get; set; }

        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Loaded once per instance and then cached. First throws when no table row has this entity
        /// name.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed at the end of
                        // the using block, so the cached table must not try to load navigation
                        // properties through it later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "BomMinimumQuantity").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read, wrapping the cached table cast to Table.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Table); } }

        private ObservableCollection<BomMinimumQuantityModel> _childrenBomMinimumQuantities;
        public ObservableCollection<BomMinimumQuantityModel> ChildrenBomMinimumQuantities
        {
            get
            {
                if (_childrenBomMinimumQuantities == null)
                {
                    // Built on first read from the entity's loaded children, leaving out
                    // soft-deleted ones and ordering by Sequence. ToList materializes the list
                    // before each child is wrapped in its own model.
                    _childrenBomMinimumQuantities = new ObservableCollection<BomMinimumQuantityModel>(Entity.ChildrenBomMinimumQuantities.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).ToList().Select(x => new BomMinimumQuantityModel(x)));
                }
                return _childrenBomMinimumQuantities;
            }
            set { _childrenBomMinimumQuantities = value; NotifyPropertyChanged("ChildrenBomMinimumQuantities"); }
        }

        /// <summary>
        /// Drops the cached child list so the next read rebuilds it from the entity, and notifies
        /// bindings so they read it again.
        /// </summary>
        public void ClearChildren()
        {
            this._childrenBomMinimumQuantities = null;
            NotifyPropertyChanged("ChildrenBomMinimumQuantities");
        }

        /// <summary>
        /// Returns a new list on each read that starts with this node itself, followed by its
        /// father and so on up to the root.
        /// </summary>
        public List<BomMinimumQuantity> AncestorBomMinimumQuantity
        {
            get
            {
                var bomMinimumQuantities = new List<BomMinimumQuantity>();
                ParseAncestorsAndGetFirst(Entity, ref bomMinimumQuantities);
                return bomMinimumQuantities;
            }
        }

        /// <summary>
        /// Appends the node and then recurses through FatherBomMinimumQuantity until a node has no
        /// father, and returns that root. For a node C under B under A, the list becomes C, B, A
        /// and the result is A.
        /// </summary>
        public static BomMinimumQuantity ParseAncestorsAndGetFirst(BomMinimumQuantity bomMinimumQuantity, ref List<BomMinimumQuantity> bomMinimumQuantities)
        {
            bomMinimumQuantities.Add(bomMinimumQuantity);
            if (bomMinimumQuantity.FatherBomMinimumQuantity == null)
                return bomMinimumQuantity;
            else
                return ParseAncestorsAndGetFirst(bomMinimumQuantity.FatherBomMinimumQuantity, ref bomMinimumQuantities);
        }

        /// <summary>
        /// Opens a new context on every read. It returns the localized name of the matching combo
        /// box item, falls back to its plain Name when no resource is found, and returns an empty
        /// string when no item matches.
        /// </summary>
        public string MinimumQuantityConditionResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var cbi = dbContext.ComboBoxItems.Where(e => e.Id == Entity.MinimumQuantityConditionId).FirstOrDefault();
                    if (cbi != null)
                        return App.Resources.GetByKey(cbi.NameResourceKey) ?? cbi.Name;
                    else
                        return string.Empty;
                }

            }
        }

        public string MinimumQuantityRelationResourceKey
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var cbi = dbContext.ComboBoxItems.Where(e => e.Id == Entity.MinimumQuantityRelationId).FirstOrDefault();
                    if (cbi != null)
                        return App.Resources.GetByKey(cbi.NameResourceKey) ?? cbi.Name;
                    else
                        return string.Empty;
                }
            }
        }

        #region Constructors
        public BomMinimumQuantityModel()
        {
        }

        public BomMinimumQuantityModel(int BomMinimumQuantityId, ErpDatabaseContainer dbContext)
            : base(BomMinimumQuantityId, dbContext)
        {
        }

        public BomMinimumQuantityModel(int BomMinimumQuantityId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(BomMinimumQuantityId, dbContext, includes)
        {
        }

        public BomMinimumQuantityModel(BomMinimumQuantity entity = null)
            : base(entity != null ? entity : new BomMinimumQuantity())
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses its own context. Each include path is applied as a string, and AsNoTracking returns
        /// a detached entity, or null when no row has this id.
        /// </summary>
        public override BomMinimumQuantity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomMinimumQuantity> source = dbContext.BomMinimumQuantities;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        source = source.Include(item);
                    }
                }
                var bomMinimumQuantity = source.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
                return bomMinimumQuantity;
            }
        }

        public override IEnumerable<BomMinimumQuantity> GetEntities(System.Linq.Expressions.Expression<System.Func<BomMinimumQuantity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomMinimumQuantity> source = dbContext.BomMinimumQuantities;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        source = source.Include(item);
                    }
                }
                // ToList runs the query while the context is still open, so the caller receives
                // materialized entities.
                return source.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Walks up the chain of fathers by Id and adds one for each level above a node that has no
        /// father.
        /// </summary>
        private int _setSequence(BomMinimumQuantity item, ErpDatabaseContainer dbContext, int index)
        {
            if (item == null || item.FatherBomMinimumQuantityId == null) return index;
            index++;
            return _setSequence(dbContext.BomMinimumQuantities.Where(x => x.Id == item.FatherBomMinimumQuantityId).FirstOrDefault(), dbContext, index);
        }

        public override BomMinimumQuantity Save(ErpDatabaseContainer dbContext)
        {
            // An entity not yet known to this context is added, so SaveChanges inserts it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.BomMinimumQuantities.Add(Entity);
            if (Entity.IsNew)
            {
                // Starting at 1, a root node gets 1, its child gets 2 and a grandchild gets 3, so
                // siblings at the same depth share the same Sequence.
                Entity.Sequence = _setSequence(Entity, dbContext, 1);
            }
            var result = dbContext.SaveChanges();
            // Returns the entity only when SaveChanges reports exactly one written row; otherwise
            // it returns null.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this call created the context, so only a context it created is
            // disposed here.
            var dispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                dispose = true;
            }
            // Loads the children together with the parent so the context knows them when the
            // parent is removed. First throws when no row has this id.
            var t = dbContext.BomMinimumQuantities.Include("ChildrenBomMinimumQuantities").Where(x => x.Id == id).First();
            dbContext.BomMinimumQuantities.Remove(t);
            var result = dbContext.SaveChanges();
            if (dispose)
                dbContext.Dispose();
            // Reports success when at least one row was written, including rows of loaded
            // children affected by removing the parent.
            return result > 0 ? true : false;
        }

        /// <summary>
        /// The validator is created only when none has been assigned, so one set from outside is
        /// kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new BomMinimumQuantityValidator();

            return base.Validate();
        }

        /// <summary>
        /// All three Duplicate overloads throw NotSupportedException.
        /// </summary>
        public override BomMinimumQuantity Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new System.NotSupportedException();
        }

        public override BomMinimumQuantity Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotSupportedException();
        }

        public override BomMinimumQuantity Duplicate(BomMinimumQuantity entity, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
