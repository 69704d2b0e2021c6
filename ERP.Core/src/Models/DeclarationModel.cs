/*
 * Loads, saves, deletes and validates Declaration rows through Entity Framework, on top of the
 * shared BaseModel. Reads open a short-lived context on the selected connection string and return
 * untracked entities. Save works in the caller's context, while Delete uses the caller's context
 * or creates and disposes its own. The table metadata row is read once and cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class DeclarationModel : BaseModel<Declaration, IGenericTable<ITableField>>
	{
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached after the first read, so each instance queries the Tables set at most
				// once; First throws if no row has this entity name.
				if (_table is null)
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off because the context is disposed before the cached
						// row is used.
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == nameof(Declaration)).First();
					}
				return _table;
			}
		}

		/// <summary>
		/// Builds a new TableModel on each access; the as cast yields null when Table is not a
		/// Table instance.
		/// </summary>
		public TableModel TableModel => new TableModel(Table as Table);

		private IGenericTable<ITableField> _table;

		public DeclarationModel() { }

		public DeclarationModel(int declarationId, ErpDatabaseContainer dbContext) : base(declarationId, dbContext) { }

		public DeclarationModel(Declaration entity = null) : base(entity ?? new Declaration()) { }

		public override Declaration GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Declaration> queryBase = dbContext.Declarations;

				if (!(defaultIncludes is null))
					foreach (var include in defaultIncludes)
						queryBase = queryBase.Include(include);

				// FirstOrDefault returns null when no declaration has this id, and the named
				// includes are loaded eagerly because the context is gone once this returns.
				return queryBase
					.AsNoTracking()
					.Where(x => x.Id == id)
					.FirstOrDefault();
			}
		}

		public override IEnumerable<Declaration> GetEntities(Expression<Func<Declaration, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Declaration> queryBase = dbContext.Declarations;

				if (!(defaultIncludes is null))
					foreach (var include in defaultIncludes)
						queryBase = queryBase.Include(include);

				// ToList runs the query before the context is disposed, so callers can enumerate
				// the result afterwards.
				return queryBase
					.Where(predicate)
					.AsNoTracking()
					.ToList()
					.AsEnumerable();
			}
		}

		public override Declaration Save(ErpDatabaseContainer dbContext)
		{
			// Only a detached entity is added; an entity the context already tracks is saved with
			// its tracked changes.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
				dbContext.Declarations.Add(Entity);

			int saveChanges = dbContext.SaveChanges();

			// Success means exactly one affected row; any other count, such as a save that also
			// writes related rows, returns null.
			if (saveChanges == 1)
				return Entity;

			return null;
		}

		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			bool dispose = false;

			// With no context given, one is created here and disposed after saving; a passed
			// context is left open for the caller.
			if (dbContext is null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				dispose = true;
			}

			var entity = dbContext.Declarations.Where(x => x.Id == id).First();
			dbContext.Declarations.Remove(entity);

			int saveChanges = dbContext.SaveChanges();

			if (dispose)
				dbContext.Dispose();

			if (saveChanges == 1)
				return true;

			return false;
		}

		public override bool Validate()
		{
			if (Validator is null)
				Validator = new DeclarationValidator();

			return base.Validate();
		}
	}
}
