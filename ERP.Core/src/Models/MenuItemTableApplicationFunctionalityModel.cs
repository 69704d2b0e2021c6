/*
 * Wraps a MenuItemTableApplicationFunctionality entity and reads such rows through Entity
 * Framework. Each read opens its own context from the selected connection string and applies any
 * include paths. It returns untracked entities after that context is disposed. The Table metadata
 * row is found by entity name on first use and cached per instance.
 */
namespace ERP.Core.Models
{
	using System;
	using ERP.Database;
	using System.Linq;
	using System.Data.Entity;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	using ERP.Domain;
	using System.Linq;

public class MenuItemTableApplicationFunctionalityModel : BaseModel<MenuItemTableApplicationFunctionality, IGenericTable<ITableField>>
{
	#region Properties

		/// <summary>
		/// Null until Table is first read, so each model instance queries only once.
		/// </summary>
		private IGenericTable<ITableField> _table;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (this._table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = false;

						// First throws when no metadata row carries this entity name.
						this._table = dbContext.Tables.Where(x => x.EntityName == "MenuItemTableApplicationFunctionality").First();
					}
				}

				return this._table;
			}
		}

		#region Foreign properties
		#endregion

		#region Calculated properties

		#endregion

	#endregion

	#region Constructors
		public MenuItemTableApplicationFunctionalityModel()
			: base()
		{

		}

		/// <summary>
		/// Null yields a new entity; calling with no arguments picks the parameterless constructor
		/// instead.
		/// </summary>
		public MenuItemTableApplicationFunctionalityModel(MenuItemTableApplicationFunctionality entity = null)
			: base(entity ?? new MenuItemTableApplicationFunctionality())
		{

		}
	#endregion

	#region Methods
	public override MenuItemTableApplicationFunctionality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<MenuItemTableApplicationFunctionality> query = dbContext.MenuItemsTableApplicationFunctionalities;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// FirstOrDefault gives null for an unknown id rather than throwing.
			return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
		}
	}

	public override IEnumerable<MenuItemTableApplicationFunctionality> GetEntities(Expression<Func<MenuItemTableApplicationFunctionality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<MenuItemTableApplicationFunctionality> query = dbContext.MenuItemsTableApplicationFunctionalities;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// ToList runs the query before the using block disposes the context.
			return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
		}
	}
	#endregion
}
}
