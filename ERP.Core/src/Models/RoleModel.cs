/*
 * Loads, saves, deletes and validates Role records in the authentication database. That database
 * is reached through AuthenticationDatabaseContainer, built with no connection string. The reads
 * follow the same pattern as the other models: a short-lived context, optional includes and
 * untracked results. Save, Delete and IsEdited take an AuthenticationDatabaseContainer and are
 * plain overloads, not overrides, so a call made through the BaseModel type does not reach them.
 * Attachments and notes are switched off for roles.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Linq.Expressions;
using System;
using System.Linq;

namespace ERP.Core.Models
{
    public class RoleModel : BaseModel<Role, IGenericTable<ITableField>>
    {
        public RoleModel()
        {
           
        }

        /// <summary>
        /// Loads the role through the caller's context without AsNoTracking, so the entity stays
        /// tracked there and IsEdited can report on it. First() throws when the id is missing.
        /// </summary>
        public RoleModel(int roleId, AuthenticationDatabaseContainer dbContext)
        {
            Entity = dbContext.Set<Role>().Where(x => x.Id == roleId).First();
            InitializeModel();
        }

        public RoleModel(Role entity = null) : base(entity ?? new Role())
        {
        }

        public override Role GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<Role> roles = dbContext.Roles;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        roles = roles.Include(item);
                    }
                }
                return roles.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Role> GetEntities(Expression<Func<Role, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<Role> credentials = dbContext.Roles;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        credentials = credentials.Include(item);
                    }
                }

                return credentials.Where(predicate).AsNoTracking().ToList();
            }
        }

        public Role Save(AuthenticationDatabaseContainer dbContext)
        {
            // A detached role is added as new; a tracked one is saved through change tracking.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Roles.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();

            // Only a count of exactly one returns the entity; any other count returns null.
            if (saveResult == 1)
            {
                return Entity;
            }

            return null;
        }

        public bool Delete(AuthenticationDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Disposes the context only when it created it. Only a count of exactly one is reported as
        /// success.
        /// </summary>
        public bool Delete(int id, AuthenticationDatabaseContainer dbContext = null)
        {
            var shouldDispose = false;

            if (dbContext == null)
            {
                dbContext = new AuthenticationDatabaseContainer();
                shouldDispose = true;
            }

            var role = dbContext.Roles.Where(x => x.Id == id).First();
            dbContext.Roles.Remove(role);

            var saveResult = dbContext.SaveChanges();

            if (shouldDispose)
            {
                dbContext.Dispose();
            }

            if (saveResult == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the Modified state counts; Added, Unchanged and Detached roles all return false.
        /// </summary>
        public bool IsEdited(AuthenticationDatabaseContainer dbContext)
        {
            var roleState = dbContext.Entry(Entity).State;
            if (roleState == EntityState.Modified)
            {
                return true;
            }

            return false;
        }

        public override bool AreAttachmentsSupported => false;
        public override bool AreNotesSupported => false;

        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new RoleValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// It has no access modifier, so it is internal and visible only in this assembly.
    /// </summary>
    class RoleValidator : AbstractValidator<BaseModel<Role, IGenericTable<ITableField>>>
    {
        public RoleValidator()
        {
            // Name must be non-empty and at most 50 characters; a LoginTypeId of 0 counts as not
            // chosen.
            RuleFor(model => model.Entity.Name).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Users.Properties.Username.Label"));
            RuleFor(model => model.Entity.LoginTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Role.Properties.LoginType.Label"));
        }
    }
}
