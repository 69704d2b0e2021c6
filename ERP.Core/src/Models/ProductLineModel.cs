/*
 * Wraps a ProductLine entity so it can be loaded, queried, saved, deleted and validated through
 * the shared base model. Each read opens its own short-lived context on the selected connection
 * string and returns untracked entities. Save and Delete instead work in a context the caller
 * supplies, so the caller controls its lifetime and transaction. Table metadata is looked up once
 * per instance and cached in a field.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
	public class ProductLineModel : BaseModel<ProductLine, IGenericTable<ITableField>>
	{
		#region Constructors and Destructors

		public ProductLineModel()
		{
		}

		public ProductLineModel(int productLineId, ErpDatabaseContainer dbContext)
				: base(productLineId, dbContext)
		{
		}

		public ProductLineModel(int productLineId, ErpDatabaseContainer dbContext, List<string> includes)
				: base(productLineId, dbContext, includes)
		{
		}

		public ProductLineModel(ProductLine entity = null)
				: base(entity ?? new ProductLine())
		{
		}

		#endregion Constructors and Destructors

		#region Properties

		private IGenericTable<ITableField> _table = null;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Caches the row per instance; if no table row has EntityName "ProductLine",
				// FirstOrDefault gives null and every later access queries again.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// The context is disposed before the table is returned, so lazy loading is
						// turned off to stop later navigation access from reaching a disposed
						// context.
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == "ProductLine").FirstOrDefault();
					}
				}

				return _table;
			}
		}
		/// <summary>
		/// Builds a new TableModel on each access; the as-cast passes null when Table is not a
		/// Table instance.
		/// </summary>
		public TableModel TableModel => new TableModel(Table as Table);

		#endregion Properties

		#region Public Methods and Operators

		public override string ToString() => $"{Entity.Code} - {Entity.Description}";

		#region Select

		public override ProductLine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductLine> entities = dbContext.ProductLines;

				if (defaultIncludes != null)
				{
					foreach (var p in defaultIncludes)
					{
						entities = entities.Include(p);
					}
				}

				// Returns a detached entity, or null when no row has this id.
				return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		public override IEnumerable<ProductLine> GetEntities(Expression<Func<ProductLine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductLine> entities = dbContext.ProductLines;

				if (defaultIncludes != null)
				{
					foreach (var p in defaultIncludes)
					{
						entities = entities.Include(p);
					}
				}

				// ToList runs the query before the context is disposed, since deferred enumeration
				// would fail afterwards.
				return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}
		#endregion Select

		#region Save

		public override ProductLine Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity is added and so inserted, while a tracked one only has its changes
			// written.
			if (dbContext.Entry(Entity).State == EntityState.Detached)
			{
				dbContext.ProductLines.Add(Entity);
			}

			var saveRes = dbContext.SaveChanges();

			// Only a count of exactly one written row returns the entity, so 0 rows or 2 rows (for
			// example with related changes) both give null.
			return saveRes == 1 ? Entity : null;
		}

		#endregion Save

		#region Delete

		/// <summary>
		/// Deletes by the entity's id through the id-based overload.
		/// </summary>
		public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

		#endregion Delete

		#region Validate

		public override bool Validate()
		{
			// Sets the validator only when none is assigned, so one set beforehand is kept.
			Validator ??= new ProductLineValidator();

			return base.Validate();
		}

		#endregion Validate

		#endregion Public Methods and Operators

	}
}
