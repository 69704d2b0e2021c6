/*
 * Wraps a PalletMovementCustomRule entity for loading, listing, validating and deleting. It opens
 * its own ErpDatabaseContainer on the selected connection string wherever no context is passed in.
 * Product and PalletServiceIdComboBoxItem resolve the rule's foreign keys and keep the first
 * non-null result in fields. Both Delete overloads end in the id-based one, which removes the row
 * and reports whether exactly one entry was written.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
	public class PalletMovementCustomRuleModel : BaseModel<PalletMovementCustomRule, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;

		/// <summary>
		/// Cached by Product after the first lookup that finds a row. It is not reset when
		/// Entity.ProductId changes.
		/// </summary>
		private Product _product;

		/// <summary>
		/// Cached the same way by PalletServiceIdComboBoxItem, for the entity's PalletServiceId.
		/// </summary>
		private ComboBoxItem _palletServiceIdComboBoxItem;

		/// <summary>
		/// Initializations the PalletMovementCustomRuleModel class.
		/// </summary>
		public PalletMovementCustomRuleModel()
			: base()
		{
		}

		/// <summary>
		/// Initializations the PalletMovementCustomRuleModel class with Id PalletMovementCustomRule.
		/// </summary>
		/// <param name="PalletMovementCustomRuleId">The PalletMovementCustomRuleId value</param>
		public PalletMovementCustomRuleModel(int PalletMovementCustomRuleId, ErpDatabaseContainer dbContext)
			: base(PalletMovementCustomRuleId, dbContext)
		{
		}

		/// <summary>
		/// Initializations the PalletMovementCustomRuleModel class with Id PalletMovementCustomRule and default lookup includes.
		/// </summary>
		/// <param name="PalletMovementCustomRuleId">The PalletMovementCustomRuleId value</param>
		/// <param name="dbContext">The ERP database context</param>
		/// <param name="includes">The default includes list</param>
		public PalletMovementCustomRuleModel(int PalletMovementCustomRuleId, ErpDatabaseContainer dbContext, List<string> includes)
			: base(PalletMovementCustomRuleId, dbContext, includes)
		{
		}

		/// <summary>
		/// Initializations the PalletMovementCustomRuleModel class with the specified PalletMovementCustomRule PalletMovementCustomRule entity.
		/// </summary>
		/// <param name="entity">PalletMovementCustomRule entity</param>
		public PalletMovementCustomRuleModel(PalletMovementCustomRule entity)
			: base(entity)
		{
		}

		public override IGenericTable<ITableField> Table
		{
			get
			{
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// Lazy loading is off so the cached row never reaches back into the
						// disposed context. First throws if no "PalletMovementCustomRule" table
						// row exists.
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName.Equals("PalletMovementCustomRule")).First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel
		{
			get
			{
				// A new TableModel is built on each read. The as cast gives null when Table is not
				// a Table instance.
				return new TableModel(this.Table as Table);
			}
		}

		public Product Product
		{
			get
			{
				// A lookup that finds nothing leaves the field null, so the query runs again on
				// the next read.
				if (_product == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_product = dbContext.Products.Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
					}
				}

				return _product;
			}
		}

		public ComboBoxItem PalletServiceIdComboBoxItem
		{
			get
			{
				if (_palletServiceIdComboBoxItem == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						_palletServiceIdComboBoxItem = dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.PalletServiceId).FirstOrDefault();
					}
				}

				return _palletServiceIdComboBoxItem;
			}
		}

		/// <inheritdoc />
		public override IEnumerable<PalletMovementCustomRule> GetEntities(Expression<System.Func<PalletMovementCustomRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// CommandTimeout is in seconds, so this list query may run for up to two minutes.
				dbContext.Database.CommandTimeout = 120;

				var query = dbContext.PalletMovementCustomRules as IQueryable<PalletMovementCustomRule>;

				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(predicate).AsNoTracking().ToList();
			}
		}

		/// <inheritdoc />
		public override PalletMovementCustomRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.PalletMovementCustomRules as IQueryable<PalletMovementCustomRule>;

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
		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			// Deletes by the wrapped entity's Id, so that entity must carry the Id of a stored
			// row.
			return this.Delete(this.Entity.Id, dbContext);
		}

		/// <inheritdoc />
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			// Records whether this method created the context, so it disposes only its own context
			// and leaves a caller's context open.
			var localDbContext = false;

			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				localDbContext = true;
			}

			// First throws InvalidOperationException when no rule has this id, so a missing row
			// raises an exception rather than returning false.
			var entity = dbContext.PalletMovementCustomRules.Where(x => x.Id == id).First();
			dbContext.PalletMovementCustomRules.Remove(entity);
			// Success means SaveChanges wrote exactly one entry, the removed row. With a caller's
			// context, any other pending changes in it are saved and counted here too, which makes
			// the result false.
			int raws = dbContext.SaveChanges();

			if (localDbContext)
			{
				dbContext.Dispose();
			}

			if (raws == 1)
			{
				return true;
			}

			return false;
		}

		/// <inheritdoc />
		public override bool Validate()
		{
			if (this.Validator == null)
			{
				this.Validator = new PalletMovementCustomRuleValidator();
			}

			return base.Validate();
		}
	}
}
