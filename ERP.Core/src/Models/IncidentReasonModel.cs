/*
 * Wraps the IncidentReason entity for the model layer. Reads open short-lived contexts from the
 * selected connection string and return untracked entities. Save and Delete work on a context that
 * the caller supplies, or, for Delete by id, on one created and disposed locally. The Table
 * metadata row is looked up once by entity name and cached per instance. Validate installs
 * IncidentReasonValidator on first use and then defers to the base class, so the rules below are
 * applied only through that call.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
	public class IncidentReasonModel : BaseModel<IncidentReason, IGenericTable<ITableField>>
	{
		#region Overridden properties

		private IGenericTable<ITableField> _table;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Cached per model instance, so only the first access queries the database. First
				// throws if no Tables row has this entity name.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						//Fixing lazyloading not working
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == "IncidentReason").First();
					}
				}
				return _table;
			}
		}

		#endregion Overridden properties Overridden properties

		#region IncidentReasonModels

		public IncidentReasonModel() : base() { }
		public IncidentReasonModel(int incidentReasonId, ErpDatabaseContainer dbContext) : base(incidentReasonId, dbContext) { }
		public IncidentReasonModel(int incidentReasonId, ErpDatabaseContainer dbContext, List<string> includes) : base(incidentReasonId, dbContext, includes) { }
		/// <summary>
		/// A null entity is replaced by a fresh IncidentReason, so the base constructor always
		/// receives a non-null entity.
		/// </summary>
		public IncidentReasonModel(IncidentReason entity) : base(entity != null ? entity : new IncidentReason())
		{
			if (Entity != null && Entity.IsNew)
				using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					Entity = entity ?? Entity;
		}

		#endregion IncidentReasonModels IncidentReasonModels

		#region CRUD operations

		public override IncidentReason GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.IncidentReasons as IQueryable<IncidentReason>;
				// Each include string is a navigation path added to the eager load. When it is
				// null, only the IncidentReason row itself is loaded.
				if (defaultIncludes != null)
					foreach (var include in defaultIncludes)
						query = query.Include(include);
				// AsNoTracking leaves the result detached from this context, which is disposed on
				// return. FirstOrDefault yields null when no row has that id.
				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}
		public override IEnumerable<IncidentReason> GetEntities(Expression<System.Func<IncidentReason, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.IncidentReasons as IQueryable<IncidentReason>;
				if (defaultIncludes != null)
					foreach (var include in defaultIncludes)
						query = query.Include(include);
				// ToList runs the query before the using block disposes the context, because
				// enumerating the deferred query after that point would fail.
				return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		public override IncidentReason Save(ErpDatabaseContainer dbContext)
		{
			// A detached Entity is added as a new row. One already tracked by this context is
			// written with whatever changes it holds.
			if (dbContext.Entry(Entity).State == EntityState.Detached)
				dbContext.IncidentReasons.Add(Entity);
			int affectedRecords = dbContext.SaveChanges();
			// Only exactly one affected row counts as success. If related new rows are written in
			// the same call, e.g. two rows affected, null is returned even though the write
			// happened.
			return affectedRecords == 1 ? Entity : null;
		}
		public override bool Delete(ErpDatabaseContainer dbContext)
		{
			return Delete(Entity.Id, dbContext);
		}
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
		{
			// Only pass a dbContext if you are doing some transaction, If null is passed, then is created and dispose here
			bool disposeDbContext = false;
			// The flag records ownership: a context created here is disposed here, while a
			// caller's context is left open for its transaction.
			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				disposeDbContext = true;
			}

			// First throws when no row has this id, so a missing record surfaces as an exception
			// rather than as false.
			var entity = dbContext.IncidentReasons.Where(x => x.Id == id).First();
			dbContext.IncidentReasons.Remove(entity);
			var affectedRecords = dbContext.SaveChanges();
			if (disposeDbContext) dbContext.Dispose();

			if (affectedRecords == 1)
				return true;
			else return false;
		}

		#endregion CRUD operations CRUD operations

		#region Validation

		public override bool Validate()
		{
			// Assigned only when absent, so a validator set earlier is kept.
			if (Validator == null)
				Validator = new IncidentReasonValidator();
			return base.Validate();
		}

		#endregion Validation

	}

	public class IncidentReasonValidator : AbstractValidator<BaseModel<IncidentReason, IGenericTable<ITableField>>>
	{
		/// <summary>
		/// Description must be non-empty and at most 50 characters, and Code and ExternalCode must
		/// be non-null and non-empty. Field names come from resource keys, so messages show the
		/// labels from App.Resources.
		/// </summary>
		public IncidentReasonValidator()
		{
			RuleFor(incidentModel => incidentModel.Entity.Description).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
			RuleFor(incidentModel => incidentModel.Entity.Code).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
			RuleFor(incidentModel => incidentModel.Entity.ExternalCode).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

		}
	}
}
