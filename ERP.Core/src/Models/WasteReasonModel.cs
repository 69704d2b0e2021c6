/*
 * Wraps a WasteReason entity for the shared model base and loads single rows or filtered lists as
 * detached entities through short-lived contexts. Save turns a detached entity into an insert or
 * an update according to its id. Delete removes a row by id through a given or locally created
 * context. The WasteReason metadata row is cached per instance, and Validate installs a
 * WasteReasonValidator on first use.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
	public class WasteReasonModel : BaseModel<WasteReason, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table = null;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table is null)
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row has no proxies that would load
						// navigation properties after this context is disposed.
						dbContext.Configuration.LazyLoadingEnabled = false;
						// First throws InvalidOperationException when no metadata row has this
						// entity name.
						_table = dbContext.Tables.Where(x => x.EntityName == "WasteReason").First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

		public WasteReasonModel() : base()
		{

		}

		public WasteReasonModel(int wasteReasonId, ErpDatabaseContainer dbContext) : base(wasteReasonId, dbContext)
		{

		}

		public WasteReasonModel(WasteReason entity = null) : base(entity ?? new WasteReason())
		{

		}

		public override WasteReason GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<WasteReason> entityDbSet = dbContext.WasteReasons;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				// AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
				// row has the id.
				return entityDbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}
		}

		public override IEnumerable<WasteReason> GetEntities(Expression<Func<WasteReason, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<WasteReason> entityDbSet = dbContext.WasteReasons;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				// ToList runs the query before the using block disposes the context.
				return entityDbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();

			}
		}

		public override WasteReason Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity is added when new and attached as modified otherwise, so a tracked one is saved as an update.
			if (dbContext.Entry(Entity).State == EntityState.Detached)
			{
				// For example, Id 0 adds the entity and SaveChanges issues an INSERT, while Id 7
				// marks every property modified, so an UPDATE writes all columns of row 7.
				if (Entity.Id == 0) dbContext.WasteReasons.Add(Entity);
				else dbContext.Entry(Entity).State = EntityState.Modified;
			}
			int result = dbContext.SaveChanges();

			// Exactly one affected row returns the entity, and any other count returns null.
			return result == 1 ? Entity : null;
		}

		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			bool isLocalDbContext = false;

			// A context created here is disposed after saving, and a passed one stays open for the
			// caller.
			if (dbContext is null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				isLocalDbContext = true;
			}

			WasteReason entity = dbContext.WasteReasons.Where(x =>x.Id== id).First();
			dbContext.WasteReasons.Remove(entity);

			var result = dbContext.SaveChanges();

			if (isLocalDbContext) dbContext.Dispose();

			return result == 1;
		}

		public override WasteReason Duplicate(ErpDatabaseContainer dbContext)
		{
			throw new NotImplementedException();
		}

		public override WasteReason Duplicate(int id, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override WasteReason Duplicate(WasteReason entity, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override bool Validate()
		{
			if (Validator is null)
			{
				Validator = new WasteReasonValidator();
			}

			return base.Validate();
		}
	}
}
