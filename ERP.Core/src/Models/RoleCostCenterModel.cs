/*
 * Wraps a RoleCostCenter row from the authentication database; the row points through DatabaseId
 * and TableRecordId to a cost center in one of the ERP databases. Database resolves DatabaseId
 * against the authentication store. CostCenterFullName then opens that ERP database to read the
 * cost center's description. Setting DatabaseId also stamps TableId with the id of the CostCenter
 * table in the chosen database. Reads, saves and deletes go through authentication contexts, and
 * the derived getters are not cached, so each access queries again.
 */
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    public class RoleCostCenterModel : BaseModel<Database.Authentication.RoleCostCenter, IGenericTable<ITableField>>
    {
    

        /// <summary>
        /// Returns "" when no database matches DatabaseId, and null when that database has no cost
        /// center whose Id equals TableRecordId. Each read queries both stores.
        /// </summary>
        public string CostCenterFullName
        {
            get
            {
                if (Database == null)
                    return "";
                // The connection string is built from the Database row rather than from
                // SelectedConnectionString, so the lookup runs against the database the entity
                // points to.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database, null)))
                {
                    var fullname = dbContext.CostCenters.Where(x => x.Id == Entity.TableRecordId).Select(x=>x.Description).FirstOrDefault();

                    return fullname;
                }
            }
        }

        /// <summary>
        /// Opens a new authentication context on every read. The result is null when DatabaseId is
        /// null or matches no row.
        /// </summary>
        public Database.Authentication.Database Database
        {
            get
            {
                using (var dbContext = new AuthenticationDatabaseContainer())
                {
                    var database = dbContext.Databases.Where(x => x.Id == Entity.DatabaseId).FirstOrDefault();
                    return database;
                }
            }
        }

        public int DatabaseId
        {
            get
            {
                // A null DatabaseId reads as 0.
                return Entity.DatabaseId ?? 0;
            }
            set
            {
                // DatabaseId must be assigned before the lookup below, because Database, and
                // therefore the connection string, is resolved from it.
                Entity.DatabaseId = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database, null)))
                {
                    string entityName = "CostCenter";
                    // TableId becomes 0 when the chosen database has no Tables row named
                    // "CostCenter".
                    Entity.TableId = dbContext.Tables.Where(x => x.EntityName == entityName).Select(x => x.Id).FirstOrDefault();
                }
                NotifyPropertyChanged("DatabaseId");
            }
        }


        public RoleCostCenterModel(int RoleCostCenterId, AuthenticationDatabaseContainer dbContext)
        {
            // The entity is loaded through the caller's context and stays tracked by it. First
            // throws for an unknown id.
            Entity = dbContext.Set<Database.Authentication.RoleCostCenter>().Where(x => x.Id == RoleCostCenterId).First();
            InitializeModel();
        }

        /// <summary>
        /// A null argument is replaced by a fresh entity.
        /// </summary>
        public RoleCostCenterModel(Database.Authentication.RoleCostCenter entity = null)
        : base(entity ?? new Database.Authentication.RoleCostCenter())
        { }

        #region Abstract Methods
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id,dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Removal goes through the context returned by
            // DatabaseContextManager.GetAuthentication, which is not disposed here. First throws
            // for an unknown id.
            var authenticationDbContext = DatabaseContextManager.GetAuthentication();
            var entityToModify = authenticationDbContext.RoleCostCenters.Where(x => x.Id == id).First();
            authenticationDbContext.RoleCostCenters.Remove(entityToModify);
            int rowsAffected = authenticationDbContext.SaveChanges();
            if (rowsAffected == 1)
                return true;
            return false;
        }

        public override RoleCostCenter GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<RoleCostCenter> query = dbContext.RoleCostCenters;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // Includes are applied, then the untracked first match is returned, or null if
                // there is none.
                var result = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
                return result;
            }
        }

        public override IEnumerable<RoleCostCenter> GetEntities(System.Linq.Expressions.Expression<Func<RoleCostCenter, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<RoleCostCenter> query = dbContext.RoleCostCenters;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // ToList materializes the rows before the authentication context is disposed.
                var result = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
                return result;
            }
        }

        /// <summary>
        /// Declared without override, this method takes an authentication context because
        /// RoleCostCenter rows live there. It adds the entity when the context marks it Added or
        /// IsNew is set, and counts exactly one written row as success.
        /// </summary>
        public RoleCostCenter Save(AuthenticationDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.RoleCostCenters.Add(Entity);
            int rowsAffected = dbContext.SaveChanges();
            if (rowsAffected == 1)
                return Entity;
            else
                return null;
        }

        public override RoleCostCenter Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override RoleCostCenter Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override RoleCostCenter Duplicate(RoleCostCenter entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on first use and reused afterwards.
            if (base.Validator == null)
                base.Validator = new RoleCostCenterValidator();
            return base.Validate();
        }

        #endregion
    }
    public class RoleCostCenterValidator : AbstractValidator<BaseModel<RoleCostCenter, IGenericTable<ITableField>>>
    {
        public RoleCostCenterValidator()
        {
        }
    }
}
