/*
 * Wraps a MultiBomAssemblyRow entity with untracked loads, optional includes, save and validation.
 * Each operation opens its own ErpDatabaseContainer on the selected connection string, except
 * Save, which uses the caller's context. ProductId forwards to the entity and raises change
 * notifications. Product looks up the referenced, non-deleted product on each read.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
	public class MultiBomAssemblyRowModel : BaseModel<MultiBomAssemblyRow, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;

		/// <summary>
		/// Initializations the MultiBomAssemblyRowModel class.
		/// </summary>
		public MultiBomAssemblyRowModel()
			: base()
		{
		}

		/// <summary>
		/// Initializations the MultiBomAssemblyRowModel class.
		/// </summary>
		/// <param name="entity">The MultiBomAssemblyRow value</param>
		public MultiBomAssemblyRowModel(MultiBomAssemblyRow entity = null)
			: base(entity ?? new MultiBomAssemblyRow())
		{
		}

		/// <inheritdoc />
		public override MultiBomAssemblyRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.MultiBomAssemblyRows as IQueryable<MultiBomAssemblyRow>;

				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		/// <inheritdoc />
		public override IEnumerable<MultiBomAssemblyRow> GetEntities(Expression<Func<MultiBomAssemblyRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.MultiBomAssemblyRows as IQueryable<MultiBomAssemblyRow>;

				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				// ToList materializes the rows while the context is still open.
				return query.Where(predicate).AsNoTracking().ToList();
			}
		}

		/// <inheritdoc />
		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is disabled because the cached row outlives the context and
						// must not try lazy loads after disposal. First throws if no
						// "MultiBomAssemblyRow" table row exists.
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName.Equals("MultiBomAssemblyRow")).First();
					}
				}
				
				return _table;
			}
		}

		public int ProductId 
		{ 
			get
			{ 
				return this.Entity.ProductId; 
			} 
			set 
			{ 
				this.Entity.ProductId = value;
				// Raising "Product" as well as "ProductId" tells bindings to re-read Product,
				// which is computed from ProductId and has no setter.
				this.NotifyPropertyChanged("Product");
				this.NotifyPropertyChanged("ProductId");
			}
		}

		public Product Product
		{
			get
			{
				Product product;

				// No query is made when IsNullOrZero holds for the id, and Product is null in that
				// case.
				if (!this.Entity.ProductId.IsNullOrZero())
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Products marked IsDeleted are excluded, so a row pointing at a deleted
						// product also yields null. Nothing is cached, so each read queries again.
						product = dbContext.Products.Where(x => x.Id == this.Entity.ProductId && x.IsDeleted == false).FirstOrDefault();
					}
				}
				else
				{
					return null;
				}

				return product;
			}
		}

		/// <inheritdoc />
		public override MultiBomAssemblyRow Save(ErpDatabaseContainer dbContext)
		{
			if (dbContext.Entry(this.Entity).State == EntityState.Detached)
			{
				dbContext.MultiBomAssemblyRows.Add(Entity);
			}

			var rows = dbContext.SaveChanges();
			// Only a single written entry counts as success; any other count from SaveChanges
			// returns null.
			if (rows == 1)
			{
				return this.Entity;
			}

			return null;
		}

		/// <inheritdoc />
		public override bool Validate()
		{
			// Installs a MultiBomAssemblyRowValidator on the first call and reuses it afterward.
			if (this.Validator == null)
			{
				this.Validator = new MultiBomAssemblyRowValidator();
			}

			return base.Validate();
		}
	}
}
