/*
 * Wraps a UserSecureField entity, which ties a secure field to a user or a role, and resolves that
 * user and role through the session handler. Reads use short-lived contexts and return detached
 * entities. Save and Delete write through a caller-supplied context, and Delete can create and
 * dispose its own. The metadata row named UserSecureField is cached per instance, and Validate
 * installs a UserSecureFieldValidator on first use.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
	public class UserSecureFieldModel : BaseModel<UserSecureField, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table = null;

		public User User
		{
			get
			{
				// A null or zero UserId means no user is set, so null is returned without calling
				// the session handler.
				if (Entity.UserId.IsNullOrZero()) return null;

				return SessionHandler.GetUser(Entity.UserId);
			}
		}
		public Role Role
		{
			get
			{
				// The same rule holds for the role, and the check ensures RoleId has a value
				// before .Value is read.
				if (Entity.RoleId.IsNullOrZero()) return null;

				return SessionHandler.GetRole(Entity.RoleId.Value);
			}
		}

		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table is null)
				{
					using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row carries no proxies that would load
						// navigation properties after this context is disposed.
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == "UserSecureField").First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

		public UserSecureFieldModel() : base()
		{

		}

		public UserSecureFieldModel(int wasteReasonId, ErpDatabaseContainer dbContext) : base(wasteReasonId, dbContext)
		{

		}

		public UserSecureFieldModel(UserSecureField entity = null) : base(entity ?? new UserSecureField())
		{

		}

		public override UserSecureField GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<UserSecureField> entityDbSet = dbContext.UserSecureFields;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				return entityDbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

			}
		}

		public override IEnumerable<UserSecureField> GetEntities(Expression<Func<UserSecureField, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<UserSecureField> entityDbSet = dbContext.UserSecureFields;
				if (defaultIncludes != null) foreach (string defaultInclude in defaultIncludes) entityDbSet = entityDbSet.Include(defaultInclude);

				// ToList materializes the detached results while the context is still open.
				return entityDbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();

			}
		}

		public override UserSecureField Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity is added and so inserted, while a tracked one is saved with the
			// changes its context already holds.
			if (dbContext.Entry(Entity).State == EntityState.Detached) dbContext.UserSecureFields.Add(Entity);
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

			// With no context passed, one is created here and disposed after saving. A passed
			// context stays open for the caller.
			if (dbContext is null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				isLocalDbContext = true;
			}

			// First throws InvalidOperationException when no row has the id, before anything is
			// removed.
			UserSecureField entity = dbContext.UserSecureFields.Where(x => x.Id == id).First();
			dbContext.UserSecureFields.Remove(entity);

			var result = dbContext.SaveChanges();

			if (isLocalDbContext) dbContext.Dispose();

			return result == 1;
		}

		public override UserSecureField Duplicate(ErpDatabaseContainer dbContext)
		{
			throw new NotImplementedException();
		}

		public override UserSecureField Duplicate(int id, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override UserSecureField Duplicate(UserSecureField entity, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override bool Validate()
		{
			if (Validator is null)
			{
				Validator = new UserSecureFieldValidator();
			}

			return base.Validate();
		}
	}
}
