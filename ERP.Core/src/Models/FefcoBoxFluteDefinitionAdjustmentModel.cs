using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using FluentValidation;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for per-box adjustments to a flute definition; every read opens its own short-lived
    /// context with no tracking.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustmentModel : BaseModel<FefcoBoxFluteDefinitionAdjustment, IGenericTable<ITableField>>
    {
        #region Propiedades y Atributos

        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Obtiene la tabla a la que pertenece la entidad del modelo en Base de Datos
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Looked up once per instance and cached; First throws if no table row has this
                // entity name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the table outlives the context that loaded
                        // it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "FefcoBoxFluteDefinitionAdjustment").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Obtiene un modelo de la tabla a la que pertenece la entidad del modelo en Base de Datos
        /// </summary>
        public TableModel TableModel
        {
            // Builds a new TableModel on each access; if Table is not a Table, the cast yields
            // null.
            get { return new TableModel(Table as Table); }
        }

        public FluteDefinition FluteDefinition
        {
            get
            {
                // Queries the database on every access, so callers reading it repeatedly pay one
                // query each time.
                if (!Entity.FluteDefinitionId.IsNullOrZero())
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.FluteDefinitions.Where(x => x.Id == Entity.FluteDefinitionId).AsNoTracking().FirstOrDefault();
                return null;
            }
        }

        public string FluteDefinitionCode
        {
            get
            {
                // FluteDefinition is null when no row matches the id, so this dereference throws
                // in that case.
                if (!Entity.FluteDefinitionId.IsNullOrZero())
                    return FluteDefinition.Code;
                return string.Empty;
            }
        }

        #endregion Propiedades

        #region Constructores

        /// <summary>
        /// Constructor sin parámetros de la clase <see cref="FefcoBoxFluteDefinitionAdjustmentModel"/>.
        /// Crea una nueva instancia de la clase <see cref="FefcoBoxFluteDefinitionAdjustmentModel"/> con parámetros por defecto.
        /// </summary>
        public FefcoBoxFluteDefinitionAdjustmentModel()
        { }

        /// <summary>
        /// Constructor de la clase <see cref="FefcoBoxFluteDefinitionAdjustmentModel"/> a partir de un id de <see cref="FefcoBoxFluteDefinitionAdjustment"/>
        /// </summary>
        /// <param name="fefcoBoxFluteDefinitionAdjustmentId">Id de la <see cref="FefcoBoxFluteDefinitionAdjustment"/></param>
        /// <param name="dbContext">DbContext desde el que se obtiene la <see cref="FefcoBoxFluteDefinitionAdjustment"/></param>
        public FefcoBoxFluteDefinitionAdjustmentModel(int fefcoBoxFluteDefinitionAdjustmentId, ErpDatabaseContainer dbContext) : base(fefcoBoxFluteDefinitionAdjustmentId, dbContext)
        { }

        /// <summary>
        /// Constructor de la clase <see cref="FefcoBoxFluteDefinitionAdjustmentModel"/> a partir de un id de <see cref="FefcoBoxFluteDefinitionAdjustment"/>
        /// </summary>
        /// <param name="fefcoBoxFluteDefinitionAdjustmentId">Id de la <see cref="FefcoBoxFluteDefinitionAdjustment"/></param>
        public FefcoBoxFluteDefinitionAdjustmentModel(int fefcoBoxFluteDefinitionAdjustmentId, ErpDatabaseContainer dbContext, List<string> includes) : base(fefcoBoxFluteDefinitionAdjustmentId, dbContext, includes)
        { }

        /// <summary>
        /// Constructor de la clase <see cref="FefcoBoxFluteDefinitionAdjustmentModel"/> a partir de una entidad de la <see cref="FefcoBoxFluteDefinitionAdjustment"/>
        /// </summary>
        /// <param name="entity">Entidad de tipo <see cref="FefcoBoxFluteDefinitionAdjustment"/></param>
        public FefcoBoxFluteDefinitionAdjustmentModel(FefcoBoxFluteDefinitionAdjustment entity = null) : base(entity != null ? entity : new FefcoBoxFluteDefinitionAdjustment())
        { }

        #endregion Constructores

        #region Métodos configurables de Base de Datos

        /// <summary>
        /// Obtiene la entidad de la base de datos a la que hace referencia el modelo dado su identificador
        /// </summary>
        /// <param name="id">Identificador de la entidad </param>
        /// <param name="defaultIncludes">listado con los modelos necesarios que componen el modelo (DEPRECADO) </param>
        /// <returns>Entidad correspondiente al modelo</returns>
        public override FefcoBoxFluteDefinitionAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Include returns a new query, so each one is assigned back and the lookup loads
                // the related data.
                IQueryable<FefcoBoxFluteDefinitionAdjustment> table = dbContext.FefcoBoxesFluteDefinitionAdjustments;
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        table = table.Include(include);
                // Returns null when no row has this id.
                return table.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Obtiene un listado de entidades de la base de datos a la que hace referencia el modelo dado un filtro
        /// </summary>
        /// <param name="predicate">Consulta Linq </param>
        /// <param name="defaultIncludes">DEPRECADO. listado con los modelos necesarios que componen el modelo</param>
        /// <returns>Entidad correspondiente al modelo</returns>
        public override IEnumerable<FefcoBoxFluteDefinitionAdjustment> GetEntities(System.Linq.Expressions.Expression<Func<FefcoBoxFluteDefinitionAdjustment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FefcoBoxFluteDefinitionAdjustment> table = dbContext.FefcoBoxesFluteDefinitionAdjustments;
                // As in GetEntity, the results of Include are assigned back to the query here.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        table = table.Include(include);
                // Materialized with ToList before the context is disposed; deferring the query
                // past the using block would throw.
                return table.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Guarda la entidad en la base de datos
        /// </summary>
        /// <param name="dbContext">Contexto de la base de datos</param>
        /// <returns></returns>
        public override FefcoBoxFluteDefinitionAdjustment Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.FefcoBoxesFluteDefinitionAdjustments.Add(Entity);
            // Success means exactly one row written; any other count, including zero, returns
            // null.
            if (dbContext.SaveChanges() == 1)
                return Entity;
            return null;
        }

        /// <summary>
        /// Elimina la entidad de la bse de datos
        /// </summary>
        /// <param name="dbContext">Contexto de base de datos.Si no existe uno propio se crearía</param>
        /// <returns></returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Elimina una entidad de la base de datos dada un identificador
        /// </summary>
        /// <param name="id">Identificador de la entidad a eliminar</param>
        /// <param name="dbContext">Contexto de base de datos a utilizar</param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so it only disposes contexts it
            // owns.
            var erpEntities = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                erpEntities = true;
            }
            // First throws if the id does not exist, before anything is removed.
            var fefcoBoxFluteDefinitionAdjustmentToDelete = dbContext.FefcoBoxesFluteDefinitionAdjustments.Where(x => x.Id == id).First();
            dbContext.FefcoBoxesFluteDefinitionAdjustments.Remove(fefcoBoxFluteDefinitionAdjustmentToDelete);
            var result = dbContext.SaveChanges();
            // If SaveChanges throws, a context created here is not disposed.
            if (erpEntities)
                dbContext.Dispose();
            // Only a single deleted row counts as success.
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Valida que el modelo sea válido a la hora de guardarlo
        /// </summary>
        /// <returns>Si el modelo es válido o no</returns>
        public override bool Validate()
        {
            // Created lazily so the base validation always has this model's rule set.
            if (Validator == null)
                Validator = new FefcoBoxFluteDefinitionAdjustmentValidator();
            return base.Validate();
        }

        #endregion Métodos configurables de Base de Datos
    }
}
