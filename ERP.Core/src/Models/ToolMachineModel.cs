using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using Action = System.Action;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for a tool-to-machine assignment; the table metadata and the machine code and
    /// description are each read from the database on demand.
    /// </summary>
    public class ToolMachineModel : BaseModel<ToolMachine, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table metadata is fetched once per model instance and cached; a missing
                // "ToolMachine" row makes First throw.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
						// Lazy loading is off because the context is disposed right after the
						// query, so the cached table must not try to load navigations later.
						dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "ToolMachine").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read; if Table is not a Table, the cast yields null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Each read opens its own context and runs a query, so binding this in a list costs one
        /// round trip per row; an unknown MachineId gives null.
        /// </summary>
        public string MachineCode
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().Select(x => x.Code).FirstOrDefault();
                }
            }
        }

        public string MachineDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().Select(x => x.Description).FirstOrDefault();
                }
            }
        }

        public ToolMachineModel() { }
        public ToolMachineModel(int toolMachineId, ErpDatabaseContainer dbContext) : base(toolMachineId, dbContext) { }
        /// <summary>
        /// A null entity is replaced by an empty ToolMachine, so Entity is never null after this
        /// constructor.
        /// </summary>
        public ToolMachineModel(ToolMachine entity = null) : base(entity ?? new ToolMachine()) { }

        #region Methods

        /// <summary>
        /// Obtiene una ToolMachineModel de la base de datos
        /// </summary>
        /// <param name="id">identificador de la ToolMachineModel en base de datos</param>
        /// <returns>objeto consultado de la base de datos</returns>
        public override ToolMachine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolMachine> entity = dbContext.ToolsMachines;
                if (defaultIncludes != null)
                    foreach (var i in defaultIncludes)
                        entity = entity.Include(i);

                // Returns a detached copy, or null when no row has this id.
                return entity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Obtiene lista de ToolMachinesModel de la base de datos de acuerdo a un predicado
        /// </summary>
        /// <param name="predicate">Predicado a evaluar</param>
        /// <returns>Lista de elementos consultados en base de datos</returns>
        public override IEnumerable<ToolMachine> GetEntities(System.Linq.Expressions.Expression<Func<ToolMachine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolMachine> entity = dbContext.ToolsMachines;
                if (defaultIncludes != null)
                    foreach (var i in defaultIncludes)
                        entity = entity.Include(i);

                // The list is materialized before the context is disposed; deferred enumeration
                // after the using block would fail.
                return entity.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Guarda el modelo actual en la base de datos
        /// </summary>
        /// <param name="dbContext">Conexión ya establecida con la base da datos</param>
        public override ToolMachine Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is taken as new and inserted; an entity already tracked by this
            // context is saved as an update.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.ToolsMachines.Add(Entity);
            var result = dbContext.SaveChanges();
            // Success means exactly one row was written; any other count returns null even though
            // the changes are already committed.
            return result == 1 ? Entity : null;
        }

        /// <summary>
        /// Elimina un registro de la base de datos
        /// </summary>
        /// <param name="dbContext">Conexión ya establecida con la base da datos</param>
        /// <returns>True si se eliminó correctamente el registro, false en caso contrario</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
			return Delete(Entity.Id, dbContext);
        }

		/// <summary>
		/// Elimina un registro de la base de datos
		/// </summary>
		/// <param name="dbContext">Conexión ya establecida con la base da datos</param>
		/// <returns>True si se eliminó correctamente el registro, false en caso contrario</returns>
		public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
	        // Remembers whether this method created the context, so it disposes only its own and
	        // never the caller's.
	        var newContext = false;
	        if (dbContext == null)
	        {
		        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
				newContext = true;
	        }
			// First throws when the id does not exist, so deleting a missing record raises instead
			// of returning false.
			var entity = dbContext.ToolsMachines.Where(x => x.Id == id).First();
			dbContext.ToolsMachines.Remove(entity);
	        // If SaveChanges throws, a context created here is not disposed.
	        var result = dbContext.SaveChanges();
			if (newContext)
				dbContext.Dispose();
			// True only when exactly one row was deleted.
			if (result == 1)
				return true;
			else
				return false;
        }

        #endregion

        #region Validation
        /// <summary>
        /// Valida la información de propiedades de un modelo con las reglas de negocio definidas en la capa de modelos
        /// </summary>
        /// <returns>True si el modelo es valido, false en caso contrario</returns>
        public override bool Validate()
        {
            // The validator is created on first use and then reused.
            if (Validator== null)
                Validator = new ToolMachineValidator();

            return base.Validate();
        }

        #endregion
    }

    public class ToolMachineValidator : AbstractValidator<BaseModel<ToolMachine, IGenericTable<ITableField>>>
    {
        public ToolMachineValidator()
        {
	        // Zero counts as no machine selected.
	        RuleFor(toolMachineModel => toolMachineModel.Entity.MachineId).NotNull().NotEqual(0)
		        .WithName(App.Resources.GetByKey("ComboBoxes.TransactionTypeAccountTypes.Items.Machine"));
        }
    }
}
