/*
 * Model for a plant entity that builds a "code - name" display label, finds a linked supplier and
 * reads plants detached from short-lived contexts. Lookups open their own context on the selected
 * connection string and dispose it before returning. Validation uses a PlantValidator created on
 * first call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using Application = System.Windows.Application;

namespace ERP.Core.Models
{
    public class PlantModel : BaseModel<Plant, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Trims Code and Name1 and joins the non-empty parts with " - ", e.g. " P1 " and "Main"
        /// give "P1 - Main", while "P1" and null give "P1".
        /// </summary>
        public string FullName
        {
            get
            {
                var components = new[]
                {
                    Entity.Code?.Trim(),
                    Entity.Name1?.Trim(),
                };
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        public Supplier Supplier
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each read queries again and returns the supplier of a non-deleted
                    // supplier-plant link for this plant, or null; with several links the query
                    // sets no order.
                    return dbContext.SuppliersPlants.Where(x => x.PlantId == Entity.Id && !x.IsDeleted).Select(x => x.Supplier).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// A call with no arguments binds here, not to the optional-entity constructor, so no new
        /// Plant is created.
        /// </summary>
        public PlantModel()
        {
        }

        public PlantModel(Plant entity = null) : base(entity ?? new Plant())
        {
        }

        /// <summary>
        /// Applies each include path and returns a detached plant, or null when the id is not
        /// found.
        /// </summary>
        public override Plant GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Plant> entities = dbContext.Plants;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Plant> GetEntities(System.Linq.Expressions.Expression<Func<Plant, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Plant> entities = dbContext.Plants;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        entities = entities.Include(include);

                // ToList runs the query before the context is disposed, so the result can be
                // enumerated afterwards.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Creates the plant validator on first use, and the base validation then runs with it.
            if (Validator is null)
                Validator = new PlantValidator();

            return base.Validate();
        }
       
    }
}
