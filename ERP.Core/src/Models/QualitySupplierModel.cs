/*
 * Wraps QualitySupplier records and adds lookups for their supplier, a plant label and the current
 * specification. Supplier and PlantFullName each open a fresh context on the selected connection
 * string, so every property read queries the database, whereas the specification is picked from
 * the entity's own collection in memory. Loading and saving follow the same pattern as the other
 * models: untracked reads with optional include paths, and a save in a caller-supplied context
 * that reports success only when one entry is written.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
	public class QualitySupplierModel : BaseModel<QualitySupplier, IGenericTable<ITableField>>
	{
		#region Properties

		public Supplier Supplier
		{
			get
			{
				// When IsNullOrZero holds for the id, no query is issued and the property is null.
				if (((int?)Entity.SupplierId).IsNullOrZero())
				{
					return null;
				}

				using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
				{
					return dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).FirstOrDefault();
				}
			}
		}

		/// <summary>
		/// Takes the specification with the latest EffectiveDate among those in the entity's
		/// collection that belong to this record; null when none match.
		/// </summary>
		public QualitySupplierSpecification QualitySupplierSpecification =>
			Entity.QualitySupplierSpecifications.OrderByDescending(x => x.EffectiveDate).Where(x => x.QualitySupplierId == Entity.Id)
				.FirstOrDefault();

		public string PlantFullName
		{
			get
			{
				if (Entity.PlantId.IsNullOrZero())
				{
					return string.Empty;
				}

				using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
				{
					var plant = dbContext.Plants.FirstOrDefault(x => x.Id == Entity.PlantId);

					var components = new string[]
					{
						plant.Code?.Trim(),
						plant.Name1?.Trim()
					};

					// Trimmed parts that are null or empty are dropped, so Code " P1 " with Name1
					// "Main" gives "P1 - Main", and a null Name1 gives just "P1".
					return string.Join(" - ", components.Where(component => component != null && component != ""));
				}
			}
		}

		#endregion

		#region Constructor

		public QualitySupplierModel()
		{
		}

		/// <summary>
		/// Passes the id, context and include paths to the base constructor, which is responsible
		/// for loading the entity.
		/// </summary>
		public QualitySupplierModel(int id, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(id, dbContext, defaultIncludes)
		{
		}

		public QualitySupplierModel(QualitySupplier entity = null)
			: base(entity ?? new QualitySupplier())
		{
        }
		#endregion


		#region Methods

		public override QualitySupplier GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.QualitySuppliers.AsQueryable();

				if (defaultIncludes != null)
				{
					query = defaultIncludes.Aggregate(query, (current, include) => current.Include(include));
				}

				return query.AsNoTracking().FirstOrDefault(x => x.Id == id);
			}
		}

		public override IEnumerable<QualitySupplier> GetEntities(Expression<Func<QualitySupplier, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.QualitySuppliers.AsQueryable();

				if (defaultIncludes != null)
				{
					query = defaultIncludes.Aggregate(query, (current, include) => current.Include(include));
				}

                return query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
			}
		}

		public override QualitySupplier Save(ErpDatabaseContainer dbContext)
		{
			if (dbContext.Entry(Entity).State == EntityState.Detached)
			{
				dbContext.QualitySuppliers.Add(Entity);
			}

			var changeSet = dbContext.SaveChanges();

			// Anything other than exactly one written entry, including zero, returns null.
			return changeSet == 1 ? Entity : null;
		}

		public override bool Validate()
		{
			if (Validator == null)
			{
				// The validator is created on the first validation and reused afterwards.
				Validator = new QualitySupplierValidator();
			}
			return base.Validate();
		}

		#endregion
	}
}
