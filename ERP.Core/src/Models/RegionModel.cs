/*
 * Wraps a region entity with the same load, save, delete and validation pattern as the other
 * models: no-tracking reads through short-lived contexts, saves and deletes on a given or
 * self-made context, and a validator attached on first Validate. An IsChecked flag raises a
 * property change notification so bound views can track selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class RegionModel : BaseModel<Region, IGenericTable<ITableField>>
	{
		private IGenericTable<ITableField> _table;
		private bool _isChecked;

		public override IGenericTable<ITableField> Table
		{
			get
			{
				// The metadata row is read on first access and reused for the life of the
				// instance.
				if (_table == null)
				{
					using (ErpDatabaseContainer entityFramework = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						entityFramework.Configuration.LazyLoadingEnabled = false;
						_table = entityFramework.Tables.Where(x => x.EntityName == nameof(Region)).First();
					}
				}

				return _table;
			}
		}

		public TableModel TableModel => new TableModel(Table as Table);

		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				_isChecked = value;

				// Raised on every set, even when the value is unchanged.
				NotifyPropertyChanged(nameof(IsChecked));
			}
		}

		public RegionModel()
		{
		}

		public RegionModel(int regionId, ErpDatabaseContainer dbContext)
			: base(regionId, dbContext)
		{
		}

		public RegionModel(Region entity = null)
			: base(entity ?? new Region())
		{
		}

		public override Region GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Data.Entity.Infrastructure.DbQuery<Region> context = dbContext.Regions;

				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						context = context.Include(include);
					}
				}

				// Returns a detached entity, or null when no row has the id.
				return context.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
			}
		}

		public override IEnumerable<Region> GetEntities(System.Linq.Expressions.Expression<Func<Region, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				System.Data.Entity.Infrastructure.DbQuery<Region> context = dbContext.Regions;

				if (defaultIncludes != null)
				{
					foreach (var include in defaultIncludes)
					{
						context = context.Include(include);
					}
				}

				// The list is built before the context is disposed, so the result can be
				// enumerated afterwards.
				return context.AsNoTracking().Where(predicate).ToList().AsEnumerable();
			}
		}

		public override Region Save(ErpDatabaseContainer dbContext)
		{
			if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
			{
				// Adding only detached entities makes this an insert for new regions and an update
				// for attached ones.
				dbContext.Regions.Add(Entity);
			}

			var result = dbContext.SaveChanges();
			// Only a save writing exactly one entry counts as success; any other count returns
			// null.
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
				// A context made here is owned by this call and disposed after saving; a passed
				// context is left open for the caller.
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				dbContextWasNull = true;
			}

			// First throws when no region has the id.
			var entity = dbContext.Regions.Where(x => x.Id == id).First();
			dbContext.Regions.Remove(entity);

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
				Validator = new RegionValidator();
			}

			return base.Validate();
		}
	}

	public class RegionValidator : AbstractValidator<BaseModel<Region, IGenericTable<ITableField>>>
	{
		public RegionValidator()
		{
			// Code must hold 1 to 10 characters and name 1 to 50; a country id of 0 is rejected.
			RuleFor(customerModel => customerModel.Entity.Code).NotEmpty().MaximumLength(10).WithName(App.Resources.GetByKey(nameof(Properties.Resources.Code)) + App.Language.LabelFormat);
			RuleFor(customerModel => customerModel.Entity.Name).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey(nameof(Properties.Resources.Region)) + App.Language.LabelFormat);

			RuleFor(customerModel => customerModel.Entity.CountryId).NotEqual(0).WithName(App.Resources.GetByKey(nameof(Properties.Resources.Country)) + App.Language.LabelFormat);

			// Allows at most 7 digits in all with at most 4 after the decimal point: 999.9999
			// passes, while 1000.0001 has 8 digits and 1.23456 has 5 decimals, so both fail.
			RuleFor(customerModel => customerModel.Entity.DeliveryDelay).ScalePrecision(4, 7).WithName(App.Resources.GetByKey(nameof(Properties.Resources.DaysLate)) + App.Language.LabelFormat);
		}
	}
}
