/*
 * Wraps a ClosingCode entity for the shared model base. Reads run through short-lived contexts and
 * return detached entities, while Save and Delete write through a context the caller may pass. The
 * metadata row named ClosingCode is looked up once per instance and cached, and Validate installs
 * a ClosingCodeValidator on first use. Three static result ids come from application settings.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
	public class ClosingCodeModel : BaseModel<ClosingCode, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Read once when the type is first used, so later changes to the settings keys do not
		/// reach a running process.
		/// </summary>
		public static int PositiveClosingCodeId { get; } = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Positive");
		public static int NegativeClosingCodeId { get; } = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Negative");
		public static int NeutralClosingCodeId { get; } = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ClosingCodeResults:Neutral");

		private IGenericTable<ITableField> _table = null;


		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table is null)
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row holds no proxies that would try to
						// load navigation properties after this context is disposed.
						dbContext.Configuration.LazyLoadingEnabled = false;
						// First throws InvalidOperationException when no metadata row has this
						// entity name.
						_table = dbContext.Tables.Where(x => x.EntityName == "ClosingCode").First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

		public ClosingCodeModel() : base()
		{

		}

		public ClosingCodeModel(int closingCodeId, ErpDatabaseContainer dbContext) : base(closingCodeId, dbContext)
		{

		}

		public ClosingCodeModel(ClosingCode entity = null) : base(entity ?? new ClosingCode())
		{

		}

		public override ClosingCode GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ClosingCode> entityDbSet = dbContext.ClosingCodes;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				// AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
				// row has the id.
				return entityDbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}
		}

		public override IEnumerable<ClosingCode> GetEntities(Expression<Func<ClosingCode, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ClosingCode> entityDbSet = dbContext.ClosingCodes;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				// ToList runs the query while the context is still open, because a deferred query
				// enumerated after the using block would fail.
				return entityDbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();

			}
		}

		public override ClosingCode Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity is added and so inserted, while a tracked one is saved with
			// whatever changes its context already holds.
			if (dbContext.Entry(Entity).State == EntityState.Detached) dbContext.ClosingCodes.Add(Entity);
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

			if (dbContext is null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				isLocalDbContext = true;
			}

			// First throws when no row has the id, before anything is removed. A context created
			// here is disposed after saving, and a passed one stays open for the caller.
			ClosingCode entity = dbContext.ClosingCodes.Where(x =>x.Id== id).First();
			dbContext.ClosingCodes.Remove(entity);

			var result = dbContext.SaveChanges();

			if (isLocalDbContext) dbContext.Dispose();

			return result == 1;
		}

		public override ClosingCode Duplicate(ErpDatabaseContainer dbContext)
		{
			throw new NotImplementedException();
		}

		public override ClosingCode Duplicate(int id, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override ClosingCode Duplicate(ClosingCode entity, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override bool Validate()
		{
			if (Validator is null)
			{
				Validator = new ClosingCodeValidator();
			}

			return base.Validate();
		}
	}
}
