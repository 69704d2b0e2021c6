/*
 * Wraps a SubcontractorWorkCatalog entity and its tree of adjustments for loading, saving,
 * deletion and validation. Reads use a short-lived context and return untracked entities. Save
 * runs on the caller's context, and Delete by id uses the caller's context or creates and disposes
 * its own. Delete physically removes the catalog after recursively removing its adjustment tree,
 * deepest adjustments first. The Table metadata row and the adjustment model list are each built
 * on first access and cached per instance.
 */
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Collections.ObjectModel;

namespace ERP.Core.Models
{
	public class SubcontractorWorkCatalogModel : BaseModel<SubcontractorWorkCatalog, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;

		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached per instance: the first access queries the Tables row whose EntityName is
				// "SubcontractorWorkCatalog", and First throws if there is no such row.
				if (_table == null)
				{
					using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row does not try to load related data
						// through this context once it is disposed.
						ctx.Configuration.LazyLoadingEnabled = false;
						_table = ctx.Tables.Where(x => x.EntityName == "SubcontractorWorkCatalog").First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel
		{
			// A new wrapper is built on each access, and the as cast gives null when Table is not
			// a Table instance.
			get { return new TableModel(Table as Table); }
		}

		private ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> _subcontractorWorkCatalogAdjustments;

		public ObservableCollection<SubcontractorWorkCatalogAdjustmentModel> SubcontractorWorkCatalogAdjustments
		{
			get
			{
				// Built once from the entity's adjustments, skipping those with IsDeleted set and
				// ordering by Sequence, with each one wrapped in a model. Later changes to
				// Entity's collection are not reflected in the cached list.
				if (_subcontractorWorkCatalogAdjustments == null)
				{
					_subcontractorWorkCatalogAdjustments = new ObservableCollection<SubcontractorWorkCatalogAdjustmentModel>(Entity.SubcontractorWorkCatalogAdjustments.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence).ToList().Select(x => new SubcontractorWorkCatalogAdjustmentModel(x)));
				}

				return _subcontractorWorkCatalogAdjustments;
			}
		}

		public SubcontractorWorkCatalogModel()
		{
		}

		public SubcontractorWorkCatalogModel(int subcontractorWorkCatalogId, ErpDatabaseContainer dbContext) : base(subcontractorWorkCatalogId, dbContext)
		{
		}

		public SubcontractorWorkCatalogModel(int subcontractorWorkCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(subcontractorWorkCatalogId, dbContext, includes)
		{
		}

		public SubcontractorWorkCatalogModel(SubcontractorWorkCatalog entity = null) : base(entity ?? new SubcontractorWorkCatalog())
		{
		}

		public override SubcontractorWorkCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<SubcontractorWorkCatalog> _entities = ctx.SubcontractorWorkCatalogs;
				if (defaultIncludes != null)
				{
					foreach (var includeItem in defaultIncludes)
					{
						_entities = _entities.Include(includeItem);
					}
				}

				// AsNoTracking returns a detached entity, and FirstOrDefault yields null when no
				// catalog has this id.
				return _entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		public override IEnumerable<SubcontractorWorkCatalog> GetEntities(System.Linq.Expressions.Expression<System.Func<SubcontractorWorkCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<SubcontractorWorkCatalog> _entities = ctx.SubcontractorWorkCatalogs;
				if (defaultIncludes != null)
				{
					foreach (var includeItem in defaultIncludes)
					{
						_entities = _entities.Include(includeItem);
					}
				}

				// ToList runs the query while the context is still open, since a deferred query
				// would fail after disposal.
				return _entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		public override SubcontractorWorkCatalog Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity, such as a new one, is added so SaveChanges inserts it together
			// with any new adjustments reachable from it.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
			{
				dbContext.SubcontractorWorkCatalogs.Add(Entity);
			}

			var _saveResult = dbContext.SaveChanges();

			// Any positive count means success: child rows saved with it count too.
			if (_saveResult > 0)
			{
				return Entity;
			}

			return null;
		}

		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			var needDispose = false;

			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				needDispose = true;
			}

			// The catalog is loaded together with its adjustments, and First throws when no
			// catalog has this id.
			var _entity = dbContext.SubcontractorWorkCatalogs.Include("SubcontractorWorkCatalogAdjustments").Where(x => x.Id == id).First();

			// Adjustments are removed before the catalog, starting from those with no father
			// adjustment, for the catalog of the id argument.
			this._deleteChild(null, id, dbContext);
			// The catalog's removal is queued after its adjustments, and all of these removals are
			// written by the single SaveChanges call below.
			dbContext.SubcontractorWorkCatalogs.Remove(_entity);

			var _saveResult = dbContext.SaveChanges();

			// Only a context created in this method is disposed; a caller's context stays open.
			if (needDispose)
			{
				dbContext.Dispose();
			}

			// Any positive count means success: loaded child rows removed or changed with it count too.
			if (_saveResult > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Recursively removes the adjustments under fatherAdj for the catalog catalogId, children first, so
		/// a parent is never marked for removal before its descendants.
		/// </summary>
		private void _deleteChild(int? fatherAdj, int catalogId, ErpDatabaseContainer dbContext)
		{
			// Loads the adjustments of this catalog whose father is fatherAdj, where null selects
			// the top-level ones, with their children included for the Any check. Example: with A
			// as father of B and B as father of C, the call recurses from A to B to C, then
			// removes C, B and finally A.
			var items = dbContext.SubcontractorWorkCatalogAdjustments.Include("ChildrenSubcontractorWorkCatalogAdjustments").Where(x => x.FatherAdjustmentId == fatherAdj && x.SubcontractorWorkCatalogId == catalogId).ToList();
			foreach (var itemToDelete in items.ToList())
			{
				if (itemToDelete.ChildrenSubcontractorWorkCatalogAdjustments.Any())
				{
					this._deleteChild(itemToDelete.Id, catalogId, dbContext);
				}

				dbContext.SubcontractorWorkCatalogAdjustments.Remove(itemToDelete);
			}
		}

		public override bool Validate()
		{
			// The validator is created on the first call and reused by later calls.
			if (Validator == null)
			{
				Validator = new SubcontractorWorkCatalogValidator();
			}

			return base.Validate();
		}
	}
}
