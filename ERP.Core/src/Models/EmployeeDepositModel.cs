/*
 * Wraps an EmployeeDeposit, a record kept in the authentication database that points to a deposit
 * in one of the ERP databases through DatabaseId, TableId and TableRecordId. Reads, saves and
 * deletes go through authentication contexts. The Database property resolves the target ERP
 * database so DepositFullName and the DatabaseId setter can open an ErpDatabaseContainer on its
 * connection string. Both properties query on every access and cache nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class EmployeeDepositModel : BaseModel<EmployeeDeposit, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Looks up the description of the deposit whose Id equals TableRecordId in the database
        /// chosen by Database, or null when none matches; each read runs two queries, one per
        /// database.
        /// </summary>
        public string DepositFullName
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(this.Database)))
                {
                    return (from x in dbContext.Deposits
                            where x.Id == Entity.TableRecordId
                            select x.Description).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Returns the authentication database row whose Id is Entity.DatabaseId, or null if none;
        /// each read opens a new authentication context.
        /// </summary>
        public Database.Authentication.Database Database
        {
            get
            {
                using (var dbContext = new AuthenticationDatabaseContainer())
                {
                    return (from x in dbContext.Databases
                            where x.Id == Entity.DatabaseId
                            select x).FirstOrDefault();
                }
            }
        }

        public int DatabaseId
        {
            get { return Entity.DatabaseId; }
            set
            {
                // DatabaseId is stored first because this.Database reads Entity.DatabaseId to
                // choose the connection string used just below.
                Entity.DatabaseId = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(this.Database)))
                {
                    var entityName = "Deposit";
                    // TableId becomes the Id of the "Deposit" table in the newly chosen database,
                    // or 0 when that database has no such row.
                    Entity.TableId = (from x in dbContext.Tables
                                      where x.EntityName == entityName
                                      select x.Id).FirstOrDefault();
                }
                // Listeners are notified only after both DatabaseId and TableId are updated.
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }


        public EmployeeDepositModel(int employeeDepositId, AuthenticationDatabaseContainer dbContext)
        {
            // First throws when no EmployeeDeposit has this id; the entity is loaded through the
            // caller's context, which keeps tracking it.
            this.Entity = dbContext.Set<EmployeeDeposit>().Where(x => x.Id == employeeDepositId).First();
            InitializeModel();
        }

        public EmployeeDepositModel(EmployeeDeposit entity = null) : base(entity ?? new EmployeeDeposit()) { }
        
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Works on the authentication context from DatabaseContextManager.GetAuthentication;
            // First throws when the id is not found, and the result is true only when exactly one
            // row is written.
            var dbContextAuth = DatabaseContextManager.GetAuthentication();

            var deposit = dbContextAuth.EmployeesDeposits.Where(x => x.Id == id).First();
            dbContextAuth.EmployeesDeposits.Remove(deposit);

            int returnVal = dbContextAuth.SaveChanges();
            if (returnVal == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override EmployeeDeposit GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeDeposit> queryable = dbContext.EmployeesDeposits;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        queryable = queryable.Include(item);
                    }
                }
                // Include paths are applied before the filter; the result is untracked, and null
                // for an unknown id.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<EmployeeDeposit> GetEntities(Expression<Func<EmployeeDeposit, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeDeposit> queryable = dbContext.EmployeesDeposits;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        queryable = queryable.Include(item);
                    }
                }
                // Materialized with ToList before the authentication context is disposed.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public EmployeeDeposit Save(AuthenticationDatabaseContainer dbContext)
        {
            // A detached entity is added; only a save writing exactly one entry returns Entity,
            // otherwise null, so an unchanged record yields null.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.EmployeesDeposits.Add(Entity);
            }

            int returnVal = dbContext.SaveChanges();
            if (returnVal == 1)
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
            // EmployeeDepositValidator is assigned once, on the first call, before the base
            // validation runs.
            if (Validator == null)
            {
                Validator = new EmployeeDepositValidator();
            }
            return base.Validate();
        }

    }

    public class EmployeeDepositValidator : AbstractValidator<BaseModel<EmployeeDeposit, IGenericTable<ITableField>>>
    {
        
    }
}
