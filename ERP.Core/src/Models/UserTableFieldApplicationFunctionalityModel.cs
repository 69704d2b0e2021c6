/*
 * Wraps a UserTableFieldApplicationFunctionality entity, reads such rows from the ERP database,
 * and resolves the linked user from the separate authentication database. Reads open their own
 * context and apply include paths. They return untracked entities after the context is disposed.
 */
namespace ERP.Core.Models
{
	using System;
	using ERP.Database;
	using System.Linq;
	using System.Data.Entity;
	using System.Collections.Generic;
	using ERP.Database.Authentication;

	using System.Linq.Expressions;
	using ERP.Domain;
	using System.Linq;
public class UserTableFieldApplicationFunctionalityModel : BaseModel<UserTableFieldApplicationFunctionality, IGenericTable<ITableField>>
{
	#region Properties

		#region Foreign properties
		public UserModel User
			{
				get
				{
				// The user lives in the authentication database, so it comes from that container
				// built with no arguments rather than from the selected ERP connection string.
				AuthenticationDatabaseContainer dbContext = new AuthenticationDatabaseContainer();

				// Each read queries again and wraps the user in a new UserModel; First throws if
				// no user has the entity's UserId.
				return new UserModel(dbContext.Users.Where(x => x.Id == this.Entity.UserId).First());}
			}
		#endregion

		#region Calculated properties

		#endregion

	#endregion

	#region Constructors
		public UserTableFieldApplicationFunctionalityModel()
			: base()
		{

		}

		public UserTableFieldApplicationFunctionalityModel(UserTableFieldApplicationFunctionality entity = null)
			: base(entity ?? new UserTableFieldApplicationFunctionality())
		{

		}
	#endregion

	#region Methods
	public override UserTableFieldApplicationFunctionality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<UserTableFieldApplicationFunctionality> query = dbContext.UsersTableFieldApplicationFunctionalities;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// FirstOrDefault gives null for an unknown id.
			return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
		}
	}

	public override IEnumerable<UserTableFieldApplicationFunctionality> GetEntities(Expression<Func<UserTableFieldApplicationFunctionality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<UserTableFieldApplicationFunctionality> query = dbContext.UsersTableFieldApplicationFunctionalities;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// ToList runs the query while the context is still open.
			return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
		}
	}
	#endregion
}
}
