/*
 * Loads, saves and validates quality supplier specification records. Reads use their own
 * short-lived context and return untracked entities with the requested include paths, while Save
 * commits through the context the caller supplies. Validate assigns
 * QualitySupplierSpecificationValidator the first time it is needed.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class QualitySupplierSpecificationModel : BaseModel<QualitySupplierSpecification, IGenericTable<ITableField>>
    {
        public QualitySupplierSpecificationModel() : base()
        {

        }

        /// <summary>
        /// A null argument becomes a new QualitySupplierSpecification, so Entity is set after this
        /// constructor.
        /// </summary>
        public QualitySupplierSpecificationModel(QualitySupplierSpecification entity = null) : base(entity ?? new QualitySupplierSpecification())
        {

        }

        public override QualitySupplierSpecification GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbQuery = dbContext.QualitySupplierSpecifications.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string defaultInclude in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(defaultInclude);
                    }
                }
                // The result is null when no row has the id, and it is detached because of
                // AsNoTracking and the disposal of the context.
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<QualitySupplierSpecification> GetEntities(Expression<Func<QualitySupplierSpecification, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbQuery = dbContext.QualitySupplierSpecifications.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string defaultInclude in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(defaultInclude);
                    }
                }
                // ToList runs the query while the context is still open, so callers can enumerate
                // the result after disposal.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Adds a new entity, whether or not the context already reports it as Added; any other
        /// pending changes in the same context are saved too.
        /// </summary>
        public override QualitySupplierSpecification Save(ErpDatabaseContainer dbContext)
        {
            // Entities that are neither new nor Added are not attached here; their edits persist
            // only if this context already tracks them.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.QualitySupplierSpecifications.Add(Entity);
            }

            int changes = dbContext.SaveChanges();

            // Any count other than exactly one returns null even though the save went through.
            // That includes zero when nothing changed, or two when other pending changes were
            // saved as well.
            if (changes == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            if (Validator == null)
            {
                Validator = new QualitySupplierSpecificationValidator();
            }

            return base.Validate();
        }
    }
}
