/*
 * Wraps a ProductCostCenter entity, which links a product to a cost center, with loading, saving,
 * deleting and validation. The table metadata, the cost center and the product are each read on
 * first access through a short-lived context and cached in a field. Reads return untracked
 * entities. Save and Delete report success only when exactly one row was written.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using Humanizer;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using System.Xml.Linq;

namespace ERP.Core.Models
{
	public class ProductCostCenterModel : BaseModel<ProductCostCenter, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Cached after the first read; First throws if no Tables row has EntityName
		/// "ProductCostCenter".
		/// </summary>
		private IGenericTable<ITableField> _table;

		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table == null)
				{
					using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						db.Configuration.LazyLoadingEnabled = false;
						_table = db.Tables.Where(x => x.EntityName == nameof(ProductCostCenter)).First();
					}
				}
				return _table;
			}
		}

		/// <summary>
		/// Builds a new TableModel on every read, wrapping the cached Table cast to Table.
		/// </summary>
		public TableModel TableModel
		{
			get
			{
				return new TableModel(Table as Table);
			}
		}

		/// <summary>
		/// Only a found cost center is cached. While the lookup returns null, each read queries
		/// again.
		/// </summary>
		private CostCenter _costCenter;
		public CostCenter CostCenter
		{
			get
			{
				if (_costCenter == null)
				{
					using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Uses the CostCenterId the entity holds now. After the first hit, a later
						// change of that id does not refresh the cache.
						_costCenter = db.CostCenters.Where(x => x.Id == this.Entity.CostCenterId).FirstOrDefault();
					}
				}
				return _costCenter;
			}
		}

		/// <summary>
		/// Cached the same way as the cost center: once found, it is not reloaded when ProductId
		/// changes.
		/// </summary>
		private Product _product;
		public Product Product
		{
			get
			{
				if (_product == null)
				{
					using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_product = db.Products.Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
					}
				}
				return _product;
			}
		}


		public ProductCostCenterModel() : base()
		{

		}
		public ProductCostCenterModel(int ProductCostCenterId, ErpDatabaseContainer dbContext)
			: base(ProductCostCenterId, dbContext)
		{

		}
		/// <summary>
		/// With no argument, the model wraps a new empty ProductCostCenter.
		/// </summary>
		public ProductCostCenterModel(ProductCostCenter entity = null) : base(entity ?? new ProductCostCenter())
		{

		}

		#region Metodos

		#region Entity Framework

		public override ProductCostCenter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductCostCenter> query = db.ProductCostCenters;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						query = query.Include(include);
					}
				}
				// Returns null when no row has the id.
				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault<ProductCostCenter>();
			}
		}
		public override IEnumerable<ProductCostCenter> GetEntities(Expression<Func<ProductCostCenter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<ProductCostCenter> query = db.ProductCostCenters;

				if (defaultIncludes != null)
				{
					foreach (string include in defaultIncludes)
					{
						query = query.Include(include);
					}
				}
				// ToList runs the query before the context is disposed.
				return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<ProductCostCenter>();
			}
		}
		public override ProductCostCenter Save(ErpDatabaseContainer dbContext)
		{
			if (dbContext.Entry(this.Entity).State == EntityState.Detached)
			{
				dbContext.ProductCostCenters.Add(this.Entity);
			}
			int count = dbContext.SaveChanges();
			// Exactly one changed row counts as success, so a save that also writes related rows
			// returns null.
			if (count == 1)
			{
				return this.Entity;
			}
			return null;
		}
		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(this.Entity.Id, dbContext);
		}
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			bool contextCreated = false;
			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				contextCreated = true;
			}

			// First throws if the id does not exist.
			var item = dbContext.ProductCostCenters.Where(x => x.Id == id).First();

			dbContext.ProductCostCenters.Remove(item);
			int count = dbContext.SaveChanges();
			// Only a context created here is disposed; a context passed in stays with the caller.
			if (contextCreated) dbContext.Dispose();
			if (count == 1)
			{
				return true;
			}
			return false;
		}


		#endregion

		#region Fluent Validation
		/// <summary>
		/// Creates the validator on first use and reuses it after that.
		/// </summary>
		public override bool Validate()
		{
			if (Validator == null)
			{
				Validator = new ProductCostCenterValidator();
			}
			return base.Validate();
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Declares no rules, so it adds no checks of its own to the model.
	/// </summary>
	public class ProductCostCenterValidator : AbstractValidator<BaseModel<ProductCostCenter, IGenericTable<ITableField>>>
	{
		public ProductCostCenterValidator()
		{
		}
	}
}
