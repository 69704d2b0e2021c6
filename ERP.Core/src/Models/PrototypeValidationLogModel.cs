/*
 * Gives PrototypeValidationLog the same model-layer persistence as the other entity models. Reads
 * use short-lived contexts and return untracked entities, while Save and Delete use
 * caller-supplied contexts. The Tables metadata row for the entity is looked up lazily and cached
 * per instance, and TableModel wraps it in a new TableModel object on every access. Validate
 * attaches PrototypeValidationLogValidator the first time it runs, and that validator declares no
 * rules of its own.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
	public class PrototypeValidationLogModel : BaseModel<PrototypeValidationLog, IGenericTable<ITableField>>
	{
		#region Overridden properties

		private IGenericTable<ITableField> _table;
		public override IGenericTable<ITableField> Table
		{
			get
			{
				// Looked up once per instance by entity name. First throws if the Tables row is
				// missing.
				if (_table == null)
				{
					using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						//Fixing lazyloading not working
						dbContext.Configuration.LazyLoadingEnabled = false;
						_table = dbContext.Tables.Where(x => x.EntityName == "PrototypeValidationLog").First();
					}
				}
				return _table;
			}
		}
		#endregion Overridden properties Overridden properties

		#region ControlModels

		public TableModel TableModel
		{
			get
			{
				// A new wrapper is built on each get. The as cast passes null if Table is not a
				// Table instance.
				return new TableModel(Table as Table);
			}
		}

		#endregion ControlModels

		#region PrototypeValidationLogModels

		public PrototypeValidationLogModel() : base() { }
		public PrototypeValidationLogModel(int PrototypeValidationLogId, ErpDatabaseContainer dbContext) : base(PrototypeValidationLogId, dbContext) { }
		/// <summary>
		/// A call to new PrototypeValidationLogModel() binds to the parameterless constructor, not
		/// this one. Passing null explicitly yields a fresh PrototypeValidationLog.
		/// </summary>
		public PrototypeValidationLogModel(PrototypeValidationLog entity = null) : base(entity != null ? entity : new PrototypeValidationLog()) { }

		#endregion PrototypeValidationLogModels PrototypeValidationLogModels

		#region CRUD operations

		public override PrototypeValidationLog Save(ErpDatabaseContainer dbContext)
		{
			// Detached entities are inserted. Entities already tracked by this context are written
			// by SaveChanges with their current changes.
			if (dbContext.Entry(Entity).State == EntityState.Detached)
				dbContext.PrototypeValidationLogs.Add(Entity);
			int affectedRecords = dbContext.SaveChanges();
			// Returns null unless exactly one row was affected, including when related rows are
			// written in the same call.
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
			// When no context is given, one is created and disposed here. A supplied context stays
			// open for the caller's transaction.
			if (dbContext == null)
			{
				dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				disposeDbContext = true;
			}

			// First throws if no row has this id, instead of returning false.
			var entity = dbContext.PrototypeValidationLogs.Where(x => x.Id == id).First();
			dbContext.PrototypeValidationLogs.Remove(entity);
			var affectedRecords = dbContext.SaveChanges();
			if (disposeDbContext) dbContext.Dispose();

			if (affectedRecords == 1)
				return true;
			else return false;
		}

		public override PrototypeValidationLog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.PrototypeValidationLogs as IQueryable<PrototypeValidationLog>;
				// Each include adds a navigation path to the eager load, and null loads only the
				// log row.
				if (defaultIncludes != null)
					foreach (var include in defaultIncludes)
						query = query.Include(include);
				// The result is untracked, so it outlives the disposed context, and it is null
				// when not found.
				return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}
		public override IEnumerable<PrototypeValidationLog> GetEntities(Expression<System.Func<PrototypeValidationLog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var query = dbContext.PrototypeValidationLogs as IQueryable<PrototypeValidationLog>;
				if (defaultIncludes != null)
					foreach (var include in defaultIncludes)
						query = query.Include(include);
				// The list is materialized before the using block disposes the context.
				return query.Where(predicate).AsNoTracking().ToList();
			}
		}

		#endregion CRUD operations CRUD operations

		#region Validation

		public override bool Validate()
		{
			// Keeps any validator already assigned.
			if (Validator == null)
				Validator = new PrototypeValidationLogValidator();
			return base.Validate();
		}

		/// <summary>
		/// Its constructor is empty, so it adds no rules to the model's validation.
		/// </summary>
		public class PrototypeValidationLogValidator : AbstractValidator<BaseModel<PrototypeValidationLog, IGenericTable<ITableField>>>
		{
			#region Validator

			public PrototypeValidationLogValidator()
			{
			} 

			#endregion Validator
		}

		#endregion Validation
	}
}
