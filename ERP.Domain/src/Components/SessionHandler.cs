using System;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;

namespace ERP.Domain.Components
{
    /// <summary>
    /// The signed-in user of this process: the session row, the user and role from the
    /// authentication database, and the person (employee, sales agent, customer...) the user's
    /// authentication entity points at in the selected company database.
    /// </summary>
    public static class SessionHandler
    {
        /// <summary>
        /// The session opened at sign-in; null while nobody is signed in.
        /// </summary>
        public static Session CurrentSession { get; set; }

        private static int? CurrentUserId => CurrentSession?.UserId ?? Authentication.GetAuthenticatedUserId();

        public static User GetUser(int? userId = null)
        {
            int? id = userId ?? CurrentUserId;
            if (id == null)
                return null;
            using (var authentication = new AuthenticationDatabaseContainer())
            {
                return authentication.Users.AsNoTracking().FirstOrDefault(x => x.Id == id);
            }
        }

        public static Role GetRole(int roleId)
        {
            using (var authentication = new AuthenticationDatabaseContainer())
            {
                return authentication.Roles.AsNoTracking().FirstOrDefault(x => x.Id == roleId);
            }
        }

        public static int RoleId => GetUser()?.RoleId ?? 0;

        /// <summary>
        /// The user's authentication entity for the selected company database, else the one kept
        /// in the authentication database itself.
        /// </summary>
        public static AuthenticationEntity GetAuthenticationEntity(int? userId = null)
        {
            int? id = userId ?? CurrentUserId;
            if (id == null)
                return null;
            int? databaseId = DatabaseContextManager.GetCurrentDbEntity()?.Id;
            using (var authentication = new AuthenticationDatabaseContainer())
            {
                var entities = authentication.AuthenticationEntities.AsNoTracking()
                    .Where(x => x.UserId == id && !x.isDeleted).ToList();
                return entities.FirstOrDefault(x => x.DatabaseId == databaseId)
                    ?? entities.FirstOrDefault(x => x.DatabaseId == null);
            }
        }

        /// <summary>
        /// The person behind the signed-in user, typed by the table its authentication entity
        /// names; null when the user has none.
        /// </summary>
        public static BaseEntity GetUserType()
        {
            var authenticationEntity = GetAuthenticationEntity();
            if (authenticationEntity?.TableId == null || authenticationEntity.TableRecordId == null)
                return null;

            if (authenticationEntity.DatabaseId == null)
            {
                using (var authentication = new AuthenticationDatabaseContainer())
                {
                    var table = authentication.AuthenticationTables.Find(authenticationEntity.TableId);
                    var type = table == null ? null : typeof(User).Assembly.GetType("ERP.Database.Authentication." + table.EntityName);
                    return type == null ? null : authentication.Set(type).Find(authenticationEntity.TableRecordId) as BaseEntity;
                }
            }

            using (var authentication = new AuthenticationDatabaseContainer())
            {
                var database = authentication.Databases.Find(authenticationEntity.DatabaseId);
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database)))
                {
                    var table = erp.Tables.Find(authenticationEntity.TableId);
                    var type = table == null ? null : typeof(Table).Assembly.GetType("ERP.Database." + table.EntityName);
                    return type == null ? null : erp.Set(type).Find(authenticationEntity.TableRecordId) as BaseEntity;
                }
            }
        }

        /// <summary>
        /// Users who are not the company's own employees (customers, sales agents...) are guests.
        /// </summary>
        public static bool IsUserGuest => !(GetUserType() is ERP.Database.Authentication.Employee);

        public static bool IsUserSalesAgent => GetUserType() is SalesAgent;

        /// <summary>
        /// Opens the signed-in user's session: its row is stored, online, in the selected company
        /// database, so that the record locks and logs of the session name it.
        /// </summary>
        public static Session Start(int userId)
        {
            using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DateTime now = DateTime.Now;
                var session = erp.Sessions.Add(new Session { UserId = userId, IsOnline = true, ComputerFullName = Environment.MachineName, CreatedAt = now, UpdatedAt = now });
                erp.SaveChanges();
                return CurrentSession = session;
            }
        }

        /// <summary>
        /// Closes the session: its row goes offline and nobody stays signed in.
        /// </summary>
        public static void Destroy()
        {
            var session = CurrentSession;
            CurrentSession = null;
            Authentication.Clear();
            if (session == null || session.Id == 0)
                return;
            using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var stored = erp.Sessions.Find(session.Id);
                if (stored != null)
                {
                    stored.IsOnline = false;
                    stored.UpdatedAt = DateTime.Now;
                    erp.SaveChanges();
                }
            }
        }
    }
}
