/*
 * Wraps a MachineSection entity: reads, saves, deletes and validates rows through Entity
 * Framework. Reads open their own short-lived context and return untracked entities, while Save
 * and the one-argument Delete use a context the caller passes in. The Table metadata row is found
 * by entity name on first use and cached per instance. Validate creates its validator on first
 * call.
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
	using static ERP.Database.MachineSection;
	using System.Collections.ObjectModel;
	using System;
	using ERP.Database;
	using System.Data.Entity;
	using System.Linq.Expressions;
	using System.Collections.Generic;
	using System.Linq;

public class MachineSectionModel : BaseModel<MachineSection, IGenericTable<ITableField>>
{
	#region Properties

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

						// First throws if no metadata row has this entity name. With lazy loading
						// off, the cached row won't try to load related data after the context is
						// disposed.
						this._table = dbContext.Tables.Where(x => x.EntityName == "MachineSection").First();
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
		#endregion

		#region Calculated properties

			public ObservableCollection<MachineSectionModel> ChildrenMachineSections
			{
				get
				{
					// Built anew on each read with only the children not marked deleted, each
					// wrapped in its own model; adding to or removing from the returned collection
					// leaves the entity's children unchanged.
					return new ObservableCollection<MachineSectionModel>(this.Entity.ChildrenMachineSections.Where(x => x.IsDeleted == false).ToList().Select(x => new MachineSectionModel(x)));
				}
			}

		#endregion

	#endregion

	#region Constructors

		public MachineSectionModel() : base()
		{

		}

		public MachineSectionModel(int machineSectionId, ErpDatabaseContainer dbContext)
			: base(machineSectionId, dbContext)
		{

		}

		/// <summary>
		/// Null yields a fresh MachineSection. A call with no arguments binds to the parameterless
		/// constructor, since C# prefers the overload that needs no default filled in.
		/// </summary>
		public MachineSectionModel(MachineSection entity = null)
			: base(entity ?? new MachineSection())
		{

		}
	#endregion

	#region Methods
	public override MachineSection GetEntity(int id, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<MachineSection> query = dbContext.MachineSections;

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

	public override IEnumerable<MachineSection> GetEntities(Expression<Func<MachineSection, bool>> predicate, IEnumerable<string> defaultIncludes = null)
	{
		using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		{
			IQueryable<MachineSection> query = dbContext.MachineSections;

			if (defaultIncludes != null)
			{
				foreach (var item in defaultIncludes)
				{
					query = query.Include(item);
				}
			}

			// ToList runs the query while the context is still open; a deferred query would run
			// only after the using block disposed it.
			return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<MachineSection>();
		}
	}

	public override MachineSection Save(ErpDatabaseContainer dbContext)
	{
		// A new entity is added whether the context tracks it as Added or not yet at all.
		if (dbContext.Entry(this.Entity).State == EntityState.Added || this.Entity.IsNew)
		{
			dbContext.MachineSections.Add(this.Entity);
		}

		int modifiedEntities = dbContext.SaveChanges();

		// Any positive count means success: child rows saved with it count too.
		if (modifiedEntities > 0)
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
		// Passing null as the context lets the other overload create and dispose its own.
		return this.Delete(Entity.Id, dbContext);
	}

	public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
	{
		bool dbContextExternallyCreated = false;

		if (dbContext == null)
		{
			dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
			// True only when this method created the context, so a caller's context is never
			// disposed here.
			dbContextExternallyCreated = true;
		}

		// Including the children loads them into the context, so Remove can apply the relationship
		// rules to them. First throws for an unknown id, so that case never returns false.
		var item = dbContext.MachineSections.Include("ChildrenMachineSections").Where(x => x.Id == id).First();
		dbContext.MachineSections.Remove(item);

		int modifiedEntities = dbContext.SaveChanges();

		if (dbContextExternallyCreated)
		{
			dbContext.Dispose();
		}

		// Any positive count means success: loaded child rows removed or changed with it count too.
		if (modifiedEntities > 0)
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
		if (this.Validator == null)
		{
			this.Validator = new MachineSectionValidator();
		}

		return base.Validate();
	}
	#endregion
}
}
