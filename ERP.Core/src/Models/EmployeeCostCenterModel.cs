/*
 * Manages the link between an employee and a cost center. The link is stored in the authentication
 * database, while the cost center itself lives in an ERP database chosen by the link's DatabaseId.
 * Reading CostCenterFullName or setting DatabaseId first resolves that database record, then
 * builds a connection string from it to query the ERP side. Loading, saving and deleting the link
 * all go through authentication contexts.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;


namespace ERP.Core.Models
{
    public class EmployeeCostCenterModel : BaseModel<EmployeeCostCenter, IGenericTable<ITableField>>
    {

        public string CostCenterFullName
        {
            get
            {
                // Reads the Database property, which costs one authentication query, to reach the
                // right ERP database, then looks up the cost center whose id is TableRecordId;
                // null if there is none.
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database)))
                {
                    return context.CostCenters.Where(x => x.Id == Entity.TableRecordId).Select(x => x.Description).FirstOrDefault();
                }
            }
        }

        public ERP.Database.Authentication.Database Database
        {
            get
            {
                using (AuthenticationDatabaseContainer dbContext = new AuthenticationDatabaseContainer())
                {
                    // A new authentication context is opened on every read; null when no database
                    // has the id.
                    return dbContext.Databases.Where(x => x.Id == Entity.DatabaseId).FirstOrDefault();
                }
            }
        }

        public int DatabaseId
        {
            // An unset database id reads as 0.
            get { return Entity.DatabaseId ?? 0; }
            set
            {
                Entity.DatabaseId = value;

                // Entity.DatabaseId must be set first, because the Database property used here
                // queries by it.
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database)))
                {
                    string entityName = "CostCenter";
                    // Stores the id of the CostCenter table in the chosen database, or 0 when that
                    // database has no such table.
                    Entity.TableId = context.Tables.Where(x => x.EntityName == entityName).Select(x => x.Id).FirstOrDefault();
                }

                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }

        public EmployeeCostCenterModel(int employeeCostCenterId, AuthenticationDatabaseContainer dbContext)
        {
            // Loads through the given context, which keeps tracking the entity; First throws if
            // the id is absent.
            Entity = dbContext.Set<EmployeeCostCenter>().Where(x => x.Id == employeeCostCenterId).First();

            InitializeModel();
        }

        public EmployeeCostCenterModel(EmployeeCostCenter entity = null) : base(entity ?? new EmployeeCostCenter()) { }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The dbContext argument is not used; the row is removed through the authentication
            // context from the manager, and First throws if the id is absent.
            AuthenticationDatabaseContainer context = DatabaseContextManager.GetAuthentication();

            var entity = context.EmployeesCostCenters.Where(x => x.Id == id).First();
            context.EmployeesCostCenters.Remove(entity);
            int result = context.SaveChanges();

            return result == 1 ? true : false;
        }
        public override EmployeeCostCenter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer context = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeCostCenter> query = context.EmployeesCostCenters;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // Read without tracking from a fresh authentication context; null when absent.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<EmployeeCostCenter> GetEntities(System.Linq.Expressions.Expression<Func<EmployeeCostCenter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer context = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeCostCenter> query = context.EmployeesCostCenters;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public EmployeeCostCenter Save(AuthenticationDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.EmployeesCostCenters.Add(Entity);
            }
            // An entity that is neither added nor new is saved only if the context already tracks
            // its changes.
            var result = dbContext.SaveChanges();

            // Returns the entity when exactly one row was written, otherwise null.
            return result == 1 ? Entity : null;
        }

        #region Validation

        public override bool Validate()
        {
            // The validator created here declares no rules of its own.
            if (Validator == null)
                Validator = new EmployeeCostCenterValidator();

            return base.Validate();
        }

        #endregion
    }
}
