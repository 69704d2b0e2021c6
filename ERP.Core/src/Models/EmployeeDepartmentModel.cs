/*
 * Wraps an EmployeeDepartment row kept in the authentication database. The row points at a
 * department record in a separate ERP database, which DatabaseId selects. The Database property
 * looks up that database's record. DepartmentFullName and the DatabaseId setter build a connection
 * string from it and query that ERP database. Setting DatabaseId also resolves TableId to the
 * "Department" table entry of the chosen database and raises a change notification. Reads use
 * short-lived contexts, Save works on the caller's authentication context, and Delete works on the
 * context returned by DatabaseContextManager.GetAuthentication.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;
using DatabaseContextManager = ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
    public class EmployeeDepartmentModel : BaseModel<EmployeeDepartment,
        IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// Description of the assigned department
        /// </summary>
        public string DepartmentFullName
        {
            // Every read runs two queries: one through Database to find the target database, then
            // one against that ERP database. It returns null when no department has the id in
            // TableRecordId.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(
                    DatabaseContextManager.BuildConnectionString(Database, null)))
                {
                    return
                        dbContext.Departments.Where(x => x.Id == Entity.TableRecordId)
                            .Select(x => x.Description).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// A new authentication context is opened on every access, so repeated reads mean repeated
        /// queries, and the result is null when no database has the entity's DatabaseId.
        /// </summary>
        public ERP.Database.Authentication.Database Database
        {
            get
            {
                using (var dbContext = new AuthenticationDatabaseContainer())
                {
                    return
                        dbContext.Databases.Where(x => x.Id == Entity.DatabaseId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Database Id property
        /// </summary>
        public int DatabaseId
        {
            get { return base.Entity.DatabaseId; }
            set
            {
                // The id must be stored before the connection string is built, because Database
                // reads Entity.DatabaseId to pick the target database.
                base.Entity.DatabaseId = value;

                using (var dbContext = new ErpDatabaseContainer(
                    DatabaseContextManager.BuildConnectionString(Database, null)))
                {
                    const string entityName = "Department";

                    // TableId becomes the Id of the Tables row whose EntityName is "Department" in
                    // the chosen database, or 0 when no such row exists, since FirstOrDefault on
                    // an int projection yields 0.
                    base.Entity.TableId = dbContext.Tables.Where(x => x.EntityName == entityName)
                        .Select(x => x.Id).FirstOrDefault();
                }

                // Raised only after both DatabaseId and TableId are updated, so listeners see a
                // consistent pair.
                base.NotifyPropertyChanged("DatabaseId");
            }
        }

        #endregion

        #region Constructors

        public EmployeeDepartmentModel(int employeeDepartmentId,
            AuthenticationDatabaseContainer dbContext)
        {
            // First throws when the id is absent. The loaded entity stays attached to the caller's
            // context, so a later Save with that same context sends updates instead of inserting.
            base.Entity = dbContext.Set<EmployeeDepartment>().Where(x => x.Id == employeeDepartmentId).First();

            InitializeModel();
        }

        /// <summary>
        /// A null argument is replaced by a new EmployeeDepartment, so the base always holds an
        /// entity.
        /// </summary>
        public EmployeeDepartmentModel(EmployeeDepartment entity = null) : base(entity ??
            new EmployeeDepartment())
        {
        }

        #endregion

        #region Methods

        #region Save, Delete

        /// <summary>
        /// Deletes the current instance of the entity
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // The id overload deletes through the authentication context from
            // DatabaseContextManager, not through the ERP context passed here.
            return Delete(base.Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the entity with the specified id
        /// </summary>
        /// <param name="id">EmployeeId</param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            AuthenticationDatabaseContainer
                sqlContext = DatabaseContextManager.GetAuthentication();

            // First throws when no row has the id, so a missing record surfaces as an exception
            // rather than as a false result.
            var entity = sqlContext
                .EmployeesDepartments
                .Where(x => x.Id == id).First();
            sqlContext.EmployeesDepartments.Remove(entity);

            var result = sqlContext.SaveChanges();

            // True only when SaveChanges reports exactly one affected row.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Get

        /// <summary>
        /// Reads detached from the authentication database; it returns null when the id is absent.
        /// </summary>
        public override EmployeeDepartment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeDepartment> query = dbContext.EmployeesDepartments;
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                return query
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<EmployeeDepartment> GetEntities(Expression<System.Func<EmployeeDepartment, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeDepartment> query = dbContext.EmployeesDepartments;
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                // ToList materialises the rows before the context is disposed at the end of the
                // using block.
                return query
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable<EmployeeDepartment>();
            }
        }

        /// <summary>
        /// Saves the current instance of the entity
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns>Entity</returns>
        public EmployeeDepartment Save(
            AuthenticationDatabaseContainer dbContext)
        {
            // A detached entity, such as a new one or one from GetEntity's no-tracking read, is
            // added and so inserted. An entity already attached to this context, as after the id
            // constructor, is just saved with its pending changes.
            if (dbContext.Entry(base.Entity).State == EntityState.Detached)
            {
                dbContext.EmployeesDepartments.Add(base.Entity);
            }

            var result = dbContext.SaveChanges();

            // For an attached entity with no pending changes, SaveChanges returns 0 and this
            // method returns null even though nothing failed.
            if (result == 1)
            {
                return base.Entity;
            }

            return null;
        }

        #endregion

        #region Validation

        public override bool Validate()
        {
            // The validator is created once, on first validation, and reused afterwards.
            if (Validator == null)
                Validator = new EmployeeDepartmentValidator();

            return base.Validate();
        }

        #endregion

        #endregion
    }
}
