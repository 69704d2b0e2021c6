/*
 * Wraps a customers statistical group entity for display, loading, persistence and validation,
 * where groups form a tree through a father id and a children collection. The father's "Code -
 * Description" text and, when needed, the active children are read through short-lived database
 * contexts opened on the selected connection string. The table metadata row is read once per
 * instance and cached. Reads use no-tracking queries, while Save and Delete work on a given
 * context, with Delete opening and disposing its own when none is passed; Validate installs the
 * nested validator on first use before running the base check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
	public class CustomersStatisticalGroupModel : BaseModel<CustomersStatisticalGroup, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;

		public string FatherCustomersStatisticalGroupFullName
		{
			get
			{
				// A null or zero father id means a top-level group, so no query is made.
				if (Entity.FatherCustomerStatisticalGroupId.IsNullOrZero())
				{
					return string.Empty;
				}

				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					// AsEnumerable moves the string formatting into memory after the id filter
					// runs in the database; First throws if no row has the father id.
					return dbContext.CustomersStatisticalGroups.Where(x => x.Id == Entity.FatherCustomerStatisticalGroupId).AsEnumerable().Select(x => $"{x.Code} - {x.Description}").First();
				}
			}
		}

		public string FullName => Entity.Code + " - " + Entity.Description;

		public int Level { get; set; }

		public ObservableCollection<CustomersStatisticalGroupModel> ChildrenCustomersStatisticalGroupModels
		{
			get
			{
				if (Entity.ChildrenCustomersStatisticalGroups.Any(x => x.IsDeleted != true))
				{
					// Each read builds a new collection of new wrappers, so changes made to a
					// returned collection are not kept between reads.
					return new ObservableCollection<CustomersStatisticalGroupModel>(Entity.ChildrenCustomersStatisticalGroups.Where(x => x.IsDeleted != true).Select(x => new CustomersStatisticalGroupModel(x)));
				}

				// Reached when no loaded child is active, so the children are read again from the
				// database, keeping only those that are not deleted.
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return new ObservableCollection<CustomersStatisticalGroupModel>(dbContext.CustomersStatisticalGroups.Where(x => x.Id == Entity.Id).SelectMany(x => x.ChildrenCustomersStatisticalGroups).Where(x => x.IsDeleted != true).ToList().Select(x => new CustomersStatisticalGroupModel(x)));
				}
			}
		}

		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached per instance; lazy loading is turned off so navigation properties of the
				// cached row are not loaded lazily once the context is disposed.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.First(x => x.EntityName == nameof(CustomersStatisticalGroup));
					}
				}

				return _table;
			}
		}

		/// <summary>
		/// The cast yields null when Table is some other IGenericTable implementation.
		/// </summary>
		public TableModel TableModel => new TableModel(Table as Table);

		public CustomersStatisticalGroupModel()
		{
		}

		public CustomersStatisticalGroupModel(int customersStatisticalGroupId, ErpDatabaseContainer dbContext)
			: base(customersStatisticalGroupId, dbContext)
		{
		}

		public CustomersStatisticalGroupModel(CustomersStatisticalGroup entity = null)
			: base(entity ?? new CustomersStatisticalGroup())
		{
		}

		public override CustomersStatisticalGroup GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Data.Entity.Infrastructure.DbQuery<CustomersStatisticalGroup> context = dbContext.CustomersStatisticalGroups;

				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						// Include paths are added in the order given; a null list loads no related
						// data.
						context = context.Include(include);
					}
				}

				// The entity comes back detached because of AsNoTracking, and null when no row
				// matches the id.
				return context.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
			}
		}

		public override IEnumerable<CustomersStatisticalGroup> GetEntities(System.Linq.Expressions.Expression<Func<CustomersStatisticalGroup, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Data.Entity.Infrastructure.DbQuery<CustomersStatisticalGroup> context = dbContext.CustomersStatisticalGroups;

				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						context = context.Include(include);
					}
				}

				// ToList runs the query before the context is disposed, so callers can enumerate
				// the result afterwards.
				return context.AsNoTracking().Where(predicate).ToList().AsEnumerable();
			}
		}

		public override CustomersStatisticalGroup Save(ErpDatabaseContainer dbContext)
		{
			// A detached entity is added and so inserted; an attached one only has its pending
			// changes saved.
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
			{
				dbContext.CustomersStatisticalGroups.Add(Entity);
			}

			var result = dbContext.SaveChanges();
			// SaveChanges counts every written entry, so a save that writes zero or several
			// entries returns null.
			if (result == 1)
			{
				return Entity;
			}

			return null;
		}

		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}

		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			bool dbContextWasNull = false;

			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				dbContextWasNull = true;
			}

			// First throws when no row has the id.
			var entity = dbContext.CustomersStatisticalGroups.Where(x => x.Id == id).First();
			dbContext.CustomersStatisticalGroups.Remove(entity);

			var result = dbContext.SaveChanges();

			if (dbContextWasNull)
			{
				dbContext.Dispose();
			}

			if (result == 1)
			{
				return true;
			}

			return false;
		}

		public override bool Validate()
		{
			if (Validator == null)
			{
				Validator = new CustomersStatisticalGroupValidator();
			}

			return base.Validate();
		}

		public class CustomersStatisticalGroupValidator : AbstractValidator<BaseModel<CustomersStatisticalGroup, IGenericTable<ITableField>>>
		{
			public CustomersStatisticalGroupValidator()
			{
				// Code must hold 1 to 5 characters and description 1 to 40; a father id of 0 is
				// rejected. Field labels are localized and get the language's label format
				// appended.
				RuleFor(customersStatisticalGroupModel => customersStatisticalGroupModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey(nameof(Properties.Resources.Code)) + App.Language.LabelFormat);
				RuleFor(customersStatisticalGroupModel => customersStatisticalGroupModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey(nameof(Properties.Resources.Description)) + App.Language.LabelFormat);
				RuleFor(customersStatisticalGroupModel => customersStatisticalGroupModel.Entity.FatherCustomerStatisticalGroupId).NotEqual(0).WithName(App.Resources.GetByKey(nameof(Properties.Resources.FatherCustomerStatisticalGroup)) + App.Language.LabelFormat);
			}
		}
	}
}
