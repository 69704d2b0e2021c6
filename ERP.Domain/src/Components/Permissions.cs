/*
 * Works out which database operations a user or role may perform on one or more resource records.
 * Get collects the matching permission rows, and Evaluate folds them into an allowed-operation
 * list. Rows come from the user's own rules plus their role's rules, or from a role alone, and a
 * null table, record or operation acts as a wildcard. The HasAllowedDatabaseOperationsOn overloads
 * chain Get into Evaluate. Permission rows are read again from the database on each use. The Users
 * and Roles tables and the operation list are cached in static fields after their first lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using MongoDB.Bson;

namespace ERP.Domain.Components
{
    public static class Permissions
    {
        /// <summary>
        /// A context is fetched from DatabaseContextManager on every access, and none is stored in
        /// this class.
        /// </summary>
        private static ERP.Database.ErpDatabaseContainer _databaseContext
        {
            get
            {
                return DatabaseContextManager.Get(); ;
            }
        }
        private static ERP.Database.Authentication.AuthenticationDatabaseContainer _authenticationDatabaseContext
        {
            get
            {
                return DatabaseContextManager.GetAuthentication();
            }
        }


        /// <summary>
        /// Read afresh, untracked, on every use, so permissions added, changed or deleted while the
        /// process runs are seen by GetByUser and GetByRole.
        /// </summary>
        private static IEnumerable<Database.Permission> PermissionsCache { 
            get {
                return _databaseContext.Permissions.AsNoTracking().ToList();
            }
        
        }
        /// <summary>
        /// These three are filled lazily by UsersTable, RolesTable and DatabaseOperations on first
        /// read, then kept for the life of the process. There is no locking, so concurrent first
        /// reads may each query.
        /// </summary>
        private static IGenericTable<ITableField> _usersTable;
        private static IGenericTable<ITableField> _rolesTable;
        private static List<DatabaseOperation> _databaseOperations;


        public static IGenericTable<ITableField> UsersTable {
            get {
                if (_usersTable == null)
                {
                    // First throws if no authentication table is named "Users". The same applies
                    // to "Roles" below.
                    _usersTable = _authenticationDatabaseContext.AuthenticationTables.First(x => x.Name == "Users");
                }

                return _usersTable;
            }
        }

       
        public static IGenericTable<ITableField> RolesTable {
            get {
                if (_rolesTable == null)
                {
                    _rolesTable = _authenticationDatabaseContext.AuthenticationTables.First(x => x.Name == "Roles");
                }
                return _rolesTable;
            }
        }

        public static List<DatabaseOperation> DatabaseOperations
        {
            get
            {
                if (_databaseOperations == null)
                {
                    // Read once. Operations added to the database afterwards are not part of the
                    // wildcard expansion in Evaluate while this static value lives.
                    _databaseOperations = DatabaseContextManager.Get().DatabaseOperations.ToList();
                }

                return _databaseOperations;
            }
        }

  


        /// <summary>
        /// Union drops duplicates, so the first sequence being unioned with itself adds nothing.
        /// The combined rules come back ordered by ascending Priority.
        /// </summary>
        public static IQueryable<Database.Permission> Merge(params IQueryable<Database.Permission>[] toBeMerged)
        {
           IQueryable<Database.Permission> mergeResult = null;
            foreach (var mergable in toBeMerged)
            {
                if (mergeResult == null)
                {
                    mergeResult = mergable;
                }

                mergeResult = mergeResult.Union(mergable);
            }


             return mergeResult.OrderBy(x => x.Priority);
        }

        /// <summary>
        /// Each overload feeds the rules from the matching Get overload into Evaluate. The out list
        /// receives the operations left allowed, and the result is true when that list is not
        /// empty.
        /// </summary>
        public static bool HasAllowedDatabaseOperationsOn<DatabaseResourceModelClass, DatabaseResourceEntityClass>(User user, DatabaseResourceModelClass resourceModel, out System.Collections.Generic.List<DatabaseOperation> allowedDatabaseOperations) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            return Evaluate(Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(user, resourceModel), out allowedDatabaseOperations);
        }

        public static bool HasAllowedDatabaseOperationsOn<DatabaseResourceModelClass, DatabaseResourceEntityClass>(User user, IEnumerable<DatabaseResourceModelClass> resourceModels, out System.Collections.Generic.List<DatabaseOperation> allowedDatabaseOperations) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            return Evaluate(Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(user, resourceModels), out allowedDatabaseOperations);
        }

        public static bool HasAllowedDatabaseOperationsOn<DatabaseResourceModelClass, DatabaseResourceEntityClass>(Role role, DatabaseResourceModelClass resourceModel, out System.Collections.Generic.List<DatabaseOperation> allowedDatabaseOperations) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            return Evaluate(Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(role, resourceModel), out allowedDatabaseOperations);
        }

        public static bool HasAllowedDatabaseOperationsOn<DatabaseResourceModelClass, DatabaseResourceEntityClass>(Role role, IEnumerable<DatabaseResourceModelClass> resourceModels, out System.Collections.Generic.List<DatabaseOperation> allowedDatabaseOperations) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            return Evaluate(Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(role, resourceModels), out allowedDatabaseOperations);
        }


        public static bool Evaluate(IQueryable<Database.Permission> permissions, out System.Collections.Generic.List<DatabaseOperation> allowedDatabaseOperations, Func<DatabaseOperation, bool> databaseOperationsFilter = null)
        {
            // Only rows whose PermissionTypeId equals the Allow id grant access. Every other type
            // id takes the removing branch below, just as Deny does.
            int allowId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PermissionTypes:Allow");

            int denyId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PermissionTypes:Deny");

            allowedDatabaseOperations = new System.Collections.Generic.List<DatabaseOperation>();

            // Order decides the outcome because later rules, with a larger Priority value,
            // override earlier ones. For example, priority 1 Allow with a null operation adds
            // every operation. Priority 2 Deny "Delete" then removes Delete, leaving all the
            // others, and the method returns true.
            foreach (var permission in permissions.OrderBy(permission => permission.Priority))
            {
                bool isAllow = permission.PermissionTypeId == allowId;

                System.Collections.Generic.List<DatabaseOperation> operationsInPermission = new System.Collections.Generic.List<DatabaseOperation>();

                // A rule with no operation applies to every known operation.
                if (permission.DatabaseOperation == null)
                {
                    operationsInPermission.AddRange(DatabaseOperations);
                }
                else
                {
                    operationsInPermission.Add(permission.DatabaseOperation);
                }


                foreach (var databaseOperation in operationsInPermission)
                {
                    // Operations the filter rejects are neither added nor removed by this rule.
                    if (databaseOperationsFilter == null || databaseOperationsFilter(databaseOperation))
                    {
                        // Matching is by Name, so an operation is never listed twice, and a deny
                        // removes it even if it is a different instance.
                        DatabaseOperation allowedOperation = allowedDatabaseOperations.FirstOrDefault(x => x.Name == databaseOperation.Name);
                        if (isAllow)
                        {
                            if (allowedOperation == null)
                            {
                                allowedDatabaseOperations.Add(databaseOperation);
                            }

                        }
                        else
                        {
                            if (allowedOperation != null)
                            {
                                allowedDatabaseOperations.Remove(allowedOperation);
                            }
                        }
                    }
                }
            }

            // No rules, or rules that all end in denial, give false with an empty list.
            return allowedDatabaseOperations.Count > 0;
        }

        public static IQueryable<Database.Permission> Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(User user, DatabaseResourceModelClass resourceModel) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            // The single model is wrapped in a list so that both overloads share one filter.
            return Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(user, new List<DatabaseResourceModelClass> { resourceModel });
        }

        public static IQueryable<Database.Permission> Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(User user, IEnumerable<DatabaseResourceModelClass> resourceModels) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {

            // These Select calls are lazy. They run again for every permission row tested in the
            // Where below, so resourceModels is enumerated repeatedly.
            var resourceTableIds = resourceModels.Select(x => x.Table.Id);
            var resourceTableRecordIds = resourceModels.Select(x => x.Entity.Id);

            // Rules aimed at the user and at the user's role are pooled, then kept if their table
            // is one of the models' tables or null, and their record is one of the models' entity
            // ids or null. The table and record tests are separate, so a rule qualifies when each
            // matches some model, not necessarily the same one.
            var q = GetByUser(user).Union(GetByRole(user?.Role)).Where(x => (resourceTableIds.Any(y => y == x.ResourceTableId) || x.ResourceTableId == null) && (resourceTableRecordIds.Any(y => y == x.ResourceTableRecordId) || x.ResourceTableRecordId == null)).OrderBy(x => x.Priority);

            return q;
        }

        public static IQueryable<Database.Permission> Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(Database.Authentication.Role role, DatabaseResourceModelClass resourceModel) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            return Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(role, new List<DatabaseResourceModelClass> { resourceModel });
        }

        public static IQueryable<Database.Permission> Get<DatabaseResourceModelClass, DatabaseResourceEntityClass>(Database.Authentication.Role role, IEnumerable<DatabaseResourceModelClass> resourceModels) where DatabaseResourceModelClass : BaseModel<DatabaseResourceEntityClass, IGenericTable<ITableField>> where DatabaseResourceEntityClass : ERP.Database.BaseEntity
        {
            // The same lazy projections as in the user overload.
            var resourceTableIds = resourceModels.Select(x => x.Table.Id);
            var resourceTableRecordIds = resourceModels.Select(x => x.Entity.Id);

            // This is the role-only counterpart, so user-specific rules are not included.
            var q = GetByRole(role).Where(x => (resourceTableIds.Any(y => y == x.ResourceTableId) || x.ResourceTableId == null) && (resourceTableRecordIds.Any(y => y == x.ResourceTableRecordId) || x.ResourceTableRecordId == null)).OrderBy(x => x.Priority);

            return q;

        }

        /// <summary>
        /// Matches rules aimed at the Users table or at no table, and at this user's id or at no
        /// record; deleted rules are excluded. The filter runs in memory against the rules just read.
        /// </summary>
        public static IQueryable<Database.Permission> GetByUser(User user)
        {
            return PermissionsCache.Where(x => x.IsDeleted == false &&  (x.AccessEntityTableId == UsersTable.Id || x.AccessEntityTableId == null) && (x.AccessEntityTableRecordId == user.Id || x.AccessEntityTableRecordId == null)).AsQueryable();
        }

        public static IQueryable<ERP.Database.Permission> GetByRole(Database.Authentication.Role role)
        {
            // A rule with both AccessEntityTableId and AccessEntityTableRecordId null matches here
            // and in GetByUser, so it applies to every user and every role.
            return PermissionsCache.Where(x => x.IsDeleted == false && (x.AccessEntityTableId == RolesTable.Id || x.AccessEntityTableId == null) && (x.AccessEntityTableRecordId == role.Id || x.AccessEntityTableRecordId == null)).AsQueryable();
        }

    }
}
