/*
 * Wraps a QualityCatalogPaperTypeRow entity, resolves its paper type and flute definition, and
 * reads, saves, deletes and validates rows through Entity Framework. Lookups and reads each open a
 * short-lived context and return untracked entities. Save and the one-argument Delete work in a
 * context the caller owns. The code properties call the entity properties, so each code read costs
 * one database query. Save and Delete count success only when exactly one row changed.
 */
namespace ERP.Core.Models
{
	using ERP.Database;

	using FluentValidation;

	using ERP.Domain;

	using System.Collections.Generic;
	using System.Linq;
	using FluentValidation;
	using ERP.Domain;
	using static ERP.Database.QualityCatalogPaperTypeRow;
	using System;
	using ERP.Database;
	using System.Data.Entity;
	using System.Linq.Expressions;
	using System.Collections.Generic;
	using System.Linq;

	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;
	using System.Linq.Expressions;


	using ERP.Domain;

	using ERP.Database;
	using ERP.Domain.Utilities.MathExtensions;

	using System.Linq;
public class QualityCatalogPaperTypeRowModel : BaseModel<QualityCatalogPaperTypeRow, IGenericTable<ITableField>>
{
	#region Properties

		/// <summary>
		/// Cached per instance after the first Table read.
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

						this._table = dbContext.Tables.Where(x => x.EntityName == "QualityCatalogPaperTypeRow").First();
					}
				}

				return this._table;
			}
		}

		public TableModel TableModel
		{
			get
			{
				return new TableModel(this.Table as Table);
			}
		}

		#region Foreign properties

			public PaperType PaperType
			{
				get
				{
				// The id is read as int? so the shared null-or-zero check applies; zero means no
				// paper type is set, and no query runs.
				if (!((int?)base.Entity.PaperTypeId).IsNullOrZero())
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// A new context is opened on every read, so repeated reads query again and
						// see current data.
						return dbContext.PaperTypes.Where(x => x.Id == this.Entity.PaperTypeId).AsNoTracking().FirstOrDefault();
					}
				}

				return null;
				}
			}

			public string PaperTypeCode
			{
				get
				{
				// An unset id gives an empty string without touching the database; otherwise
				// PaperType is queried once for its code.
				if (!((int?)base.Entity.PaperTypeId).IsNullOrZero())
				{
					return this.PaperType.Code;
				}

				return string.Empty;
				}
			}

			public FluteDefinition FluteDefinition
			{
				get
				{
				// Null or zero means no flute definition is set, so null is returned without a
				// query.
				if (!base.Entity.FluteDefinitionId.IsNullOrZero())
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						return dbContext.FluteDefinitions.Where(x => x.Id == this.Entity.FluteDefinitionId).AsNoTracking().FirstOrDefault();
					}
				}

				return null;
				}
			}

			public string FluteDefinitionCode
			{
				get
				{
				if (!base.Entity.FluteDefinitionId.IsNullOrZero())
				{
					return this.FluteDefinition.Code;
				}

				return string.Empty;
				}
			}
		#endregion

		#region Calculated properties
		#endregion

	#endregion

	#region Constructors

		public QualityCatalogPaperTypeRowModel() : base()
		{

		}

		public QualityCatalogPaperTypeRowModel(int qualityCatalogPaperTypeRowId, ErpDatabaseContainer dbContext)
			: base(qualityCatalogPaperTypeRowId, dbContext)
		{

		}

		public QualityCatalogPaperTypeRowModel(int qualityCatalogPaperTypeRowId, ErpDatabaseContainer dbContext, List<string> includes)
			: base(qualityCatalogPaperTypeRowId, dbContext, includes)
		{

		}

		public QualityCatalogPaperTypeRowModel(QualityCatalogPaperTypeRow entity = null)
			: base(entity ?? new QualityCatalogPaperTypeRow())
		{

		}
	#endregion

	#region Methods
	public override QualityCatalogPaperTypeRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<QualityCatalogPaperTypeRow> query = dbContext.QualityCatalogPaperTypeRows;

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

	public override IEnumerable<QualityCatalogPaperTypeRow> GetEntities(Expression<Func<QualityCatalogPaperTypeRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<QualityCatalogPaperTypeRow> query = dbContext.QualityCatalogPaperTypeRows;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// ToList materializes the rows while the context is open, since a deferred query would
			// run after disposal.
			return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<QualityCatalogPaperTypeRow>();
		}
	}

	public override QualityCatalogPaperTypeRow Save(ErpDatabaseContainer dbContext)
	{
		// The entity is added to the set when the context already marks it Added or the entity
		// says it is new. Otherwise SaveChanges writes whatever the context already tracks.
		if (dbContext.Entry(this.Entity).State == EntityState.Added || this.Entity.IsNew)
		{
			dbContext.QualityCatalogPaperTypeRows.Add(this.Entity);
		}

		int modifiedEntities = dbContext.SaveChanges();

		// Exactly one affected row counts as success. If related rows are written in the same
		// call, the count exceeds one and null is returned.
		if (modifiedEntities == 1)
		{
			return this.Entity;
		}
		else
		{
			return null;
		}
	}

	public override bool Delete(ErpDatabaseContainer dbContext)
	{
		return this.Delete(Entity.Id, dbContext);
	}

	public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
	{
		bool dbContextExternallyCreated = false;

		// A null context means this method makes and disposes its own; a caller's context stays
		// open.
		if (dbContext == null)
		{
			dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
			dbContextExternallyCreated = true;
		}

		// First throws when no row has the id, so a missing row raises an exception rather than
		// returning false.
		var item = dbContext.QualityCatalogPaperTypeRows.Where(x => x.Id == id).First();
		dbContext.QualityCatalogPaperTypeRows.Remove(item);

		int modifiedEntities = dbContext.SaveChanges();

		if (dbContextExternallyCreated)
		{
			dbContext.Dispose();
		}

		if (modifiedEntities == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public override bool Validate()
	{
		// The validator is built on the first call and reused afterwards.
		if (this.Validator == null)
		{
			this.Validator = new QualityCatalogPaperTypeRowValidator();
		}

		return base.Validate();
	}
	#endregion
}
}
