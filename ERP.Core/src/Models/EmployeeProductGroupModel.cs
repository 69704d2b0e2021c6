/*
 * Wraps an EmployeeProductGroup record that lives in the authentication database and points at a
 * product group inside one of the ERP databases listed there. The Database property looks up that
 * ERP database by Entity.DatabaseId. The DatabaseId setter uses it to fill Entity.TableId, and
 * ProductGroupDescription uses it to read the product group named by Entity.TableRecordId.
 * Loading, saving and deleting go through authentication contexts, and every property read opens
 * fresh contexts.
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
    /// <summary>
    /// The EmployeeProductGroupModel
    /// </summary>
    public class EmployeeProductGroupModel : BaseModel<EmployeeProductGroup, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The record is queried again on every read; the result is null when no database record
        /// matches Entity.DatabaseId.
        /// </summary>
        public ERP.Database.Authentication.Database Database
        {
            get
            {
                using (AuthenticationDatabaseContainer authenticationDbContext = new AuthenticationDatabaseContainer())
                {
                    return authenticationDbContext.Databases.Where(x => x.Id == Entity.DatabaseId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The DatabaseId
        /// </summary>
        public int DatabaseId
        {
            get { return Entity.DatabaseId; }
            set
            {
                // The id must be stored first, because the Database property used for the
                // connection string below reads Entity.DatabaseId.
                Entity.DatabaseId = value;

                using (ErpDatabaseContainer erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database)))
                {
                    string entityName = "ProductGroup";
                    // TableId becomes the Id of the "ProductGroup" metadata row in the chosen ERP
                    // database, or 0 when that database has no such row.
                    Entity.TableId = erpDbContext.Tables.Where(x => x.EntityName == (entityName)).Select(x => x.Id).FirstOrDefault();
                }

                // The notification comes after TableId is updated, so a handler that reads the
                // entity sees both values already changed.
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }

        /// <summary>
        /// The ProductGroupDescription
        /// </summary>
        public string ProductGroupDescription
        {
            get {
                // Each read makes two lookups: the Database record, then the description. The
                // description is null when no product group has an Id equal to
                // Entity.TableRecordId.
                using (ErpDatabaseContainer erpDbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(Database)))
                {
                    return erpDbContext.ProductGroups.Where(x => x.Id == Entity.TableRecordId).Select(x => x.Description).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Constructor of EmployeeProductGroupModel
        /// </summary>
        /// <param name="EmployeeProductGroupId">The EmployeeProductGroup id</param>
        /// <param name="dbContext">The authentication db context</param>
        public EmployeeProductGroupModel(int EmployeeProductGroupId, AuthenticationDatabaseContainer dbContext)
        {
            // The entity is loaded with tracking in the caller's context, so passing that same
            // context to Save updates the record instead of adding a copy. First throws
            // InvalidOperationException when the id is missing.
            Entity = dbContext.Set<EmployeeProductGroup>().Where(x => x.Id == EmployeeProductGroupId).First();
            InitializeModel();
        }

        /// <summary>
        /// Constructor of EmployeeProductGroupModel
        /// </summary>
        /// <param name="entity">The EmployeeProductGroup entity</param>
        public EmployeeProductGroupModel(EmployeeProductGroup entity = null) : base(entity ?? new EmployeeProductGroup()) { }

        /// <summary>
        /// Delete a EmployeeProductGroup model
        /// </summary>
        /// <param name="dbContext">The db context</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The delete works on the context returned by
            // DatabaseContextManager.GetAuthentication, since these records live in the
            // authentication database; the dbContext argument is not used.
            AuthenticationDatabaseContainer authenticationDbContext = DatabaseContextManager.GetAuthentication();
            EmployeeProductGroup model = authenticationDbContext.EmployeesProductGroups.Where(x => x.Id == id).First();
            // Remove deletes the row itself rather than setting a flag.
            authenticationDbContext.EmployeesProductGroups.Remove(model);
            int result = authenticationDbContext.SaveChanges();

            // The result is true only when exactly one row was removed.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get a EmployeeProductGroup entity
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override EmployeeProductGroup GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer authenticationDbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeProductGroup> result = authenticationDbContext.EmployeesProductGroups;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // The result is detached, or null when no record has this id.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get a list of EmployeeProductGroup entities
        /// </summary>
        /// <param name="predicate">The filter predicate</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override IEnumerable<EmployeeProductGroup> GetEntities(Expression<Func<EmployeeProductGroup, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (AuthenticationDatabaseContainer authenticationDbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<EmployeeProductGroup> result = authenticationDbContext.EmployeesProductGroups;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // The rows are materialised before the context is disposed.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Save this instance
        /// </summary>
        /// <param name="dbContext">The db context</param>
        public EmployeeProductGroup Save(AuthenticationDatabaseContainer dbContext)
        {
            // Check if the EmployeeProductGroup is an existing or new
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                // Save takes the authentication context because these records are stored there. A
                // detached entity is added as new; a tracked one is saved in place.
                dbContext.EmployeesProductGroups.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Entity is returned only when SaveChanges wrote exactly one row; 0 (no change) or
            // more returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        /// <summary>
        /// Validate the component model
        /// </summary>
        public override bool Validate()
        {
            // A validator is created only when none has been set.
            if (Validator == null) Validator = new EmployeeProductGroupValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// The EmployeeProductGroupValidator
    /// </summary>
    public class EmployeeProductGroupValidator : AbstractValidator<BaseModel<EmployeeProductGroup, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// No rules are declared, so validation reports no failures.
        /// </summary>
        public EmployeeProductGroupValidator()
        {
        }
    }
}
