/*
 * Wraps a MailHistory entity for loading, saving, soft deletion and validation against the ERP
 * database. Reads open their own short-lived context and return untracked entities. Save works on
 * a context supplied by the caller, while Delete by id uses the caller's context or creates and
 * disposes its own. The Table metadata row is fetched on first access and cached for the life of
 * the instance.
 */
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
	public class MailHistoryModel : BaseModel<MailHistory, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;

		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached per instance: the first access queries the Tables row whose EntityName is
				// "MailHistory", and First throws if there is no such row.
				if (_table == null)
				{
					using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row does not try to load related data
						// through this context after the using block disposes it.
						ctx.Configuration.LazyLoadingEnabled = false;
						_table = ctx.Tables.Where(x => x.EntityName == "MailHistory").First();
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

		public MailHistoryModel()
		{
		}

		public MailHistoryModel(int MailHistoryId, ErpDatabaseContainer dbContext) : base(MailHistoryId, dbContext)
		{
		}

		public MailHistoryModel(int MailHistoryId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(MailHistoryId, dbContext, defaultIncludes)
		{
		}

		public MailHistoryModel(MailHistory entity = null) : base(entity ?? new MailHistory())
		{
		}

		public override MailHistory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<MailHistory> _entities = ctx.MailHistories;
				// Each include path is chained onto the query; a null list loads only the
				// MailHistory rows themselves.
				if (defaultIncludes != null)
				{
					foreach (var includeItem in defaultIncludes)
					{
						_entities = _entities.Include(includeItem);
					}
				}

				// AsNoTracking returns an entity that is not attached to any context, and
				// FirstOrDefault yields null when no row has this id.
				return _entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		public override IEnumerable<MailHistory> GetEntities(System.Linq.Expressions.Expression<System.Func<MailHistory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<MailHistory> _entities = ctx.MailHistories;
				if (defaultIncludes != null)
				{
					foreach (var includeItem in defaultIncludes)
					{
						_entities = _entities.Include(includeItem);
					}
				}

				// ToList runs the query before the context is disposed, since a deferred query
				// would fail when enumerated after the using block.
				return _entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		public override MailHistory Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity, such as a new one, is added so SaveChanges inserts it; an entity
			// already attached to dbContext is saved in its current state.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
			{
				dbContext.MailHistories.Add(Entity);
			}

			var _saveResult = dbContext.SaveChanges();

			// Success requires exactly one affected row; any other count, including 0 when nothing
			// changed, returns null.
			if (_saveResult == 1)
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

			// Soft delete: the row stays in the table and only IsDeleted is set. First throws if
			// no row has this id.
			var _entity = dbContext.MailHistories.Where(x => x.Id == id).First();
			_entity.IsDeleted = true;

			var _saveResult = dbContext.SaveChanges();

			// Only a context created in this method is disposed; a context passed in by the caller
			// stays open.
			if (needDispose)
			{
				dbContext.Dispose();
			}

			if (_saveResult == 1)
			{
				return true;
			}

			return false;
		}

		public override bool Validate()
		{
			// The validator is created on the first call and reused by later calls.
			if (Validator == null)
			{
				Validator = new MailHistoryValidator();
			}

			return base.Validate();
		}
	}
}
