using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Helpers
{
    /// <summary>
    /// What the screens read about the signed-in user: the user, the secure fields the user may or
    /// may not see, the product groups the user works on, and the name and signature printed on
    /// documents. Read once per sign-in and kept until <see cref="ResetUserInfos"/>.
    /// </summary>
    public static class AuthenticationHelper
    {
        private static User _currentUser;
        private static List<(string, bool)> _currentUserPermissions;
        private static List<int> _userProductGroups;

        public static User CurrentUser => _currentUser ?? (_currentUser = SessionHandler.GetUser());

        /// <summary>
        /// Each secure field with whether the user may see it: the user's own rule wins over the
        /// role's. A field without a rule is not in the list.
        /// </summary>
        public static List<(string, bool)> CurrentUserPermissions
        {
            get
            {
                if (_currentUserPermissions == null)
                {
                    var user = CurrentUser;
                    if (user == null)
                        return new List<(string, bool)>();
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var rules = dbContext.UserSecureFields
                            .Where(x => !x.IsDeleted && (x.UserId == user.Id || x.RoleId == user.RoleId))
                            .Select(x => new { x.SecureField.Name, x.UserId, x.IsVisible })
                            .ToList();
                        _currentUserPermissions = rules
                            .GroupBy(x => x.Name)
                            .Select(g => (g.Key, (g.FirstOrDefault(x => x.UserId == user.Id) ?? g.First()).IsVisible))
                            .ToList();
                    }
                }
                return _currentUserPermissions;
            }
        }

        /// <summary>
        /// The product groups of the selected company that the user's employee record is given;
        /// empty when the user is not an employee or has none (no limit).
        /// </summary>
        public static List<int> GetUserProductGroups()
        {
            if (_userProductGroups == null)
            {
                var user = CurrentUser;
                var databaseId = DatabaseContextManager.GetCurrentDbEntity()?.Id;
                if (user?.EmployeeId == null || databaseId == null)
                    return new List<int>();
                using (var authentication = new AuthenticationDatabaseContainer())
                {
                    _userProductGroups = authentication.Employees
                        .Where(x => x.Id == user.EmployeeId)
                        .SelectMany(x => x.EmployeeProductGroups)
                        .Where(x => x.DatabaseId == databaseId && !x.IsDeleted)
                        .Select(x => x.TableRecordId)
                        .ToList();
                }
            }
            return _userProductGroups;
        }

        /// <summary>
        /// The signed-in person's name and surname, as printed on documents.
        /// </summary>
        public static string PrintedByName
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity();
                if (authenticationEntity == null)
                    return CurrentUser?.Username ?? string.Empty;
                var model = new AuthenticationEntityModel(authenticationEntity);
                return $"{model.Name} {model.Surname}".Trim();
            }
        }

        /// <summary>
        /// The signed-in employee's signature image for the print layout ("base64:" and the image),
        /// or an empty string.
        /// </summary>
        public static string PrintedBySignature
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity();
                if (authenticationEntity == null)
                    return string.Empty;
                var employee = new AuthenticationEntityModel(authenticationEntity).PersonalInformationsEntity as Employee;
                return employee?.Signature != null ? "base64:" + employee.Signature : string.Empty;
            }
        }

        /// <summary>
        /// Forgets what was read about the user (at sign-out or when the user changes); with
        /// <paramref name="includingPermissions"/> the secure fields and product groups too.
        /// </summary>
        public static void ResetUserInfos(bool includingPermissions)
        {
            _currentUser = null;
            if (includingPermissions)
            {
                _currentUserPermissions = null;
                _userProductGroups = null;
            }
        }
    }
}
