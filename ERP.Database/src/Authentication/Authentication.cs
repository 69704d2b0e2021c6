namespace ERP.Database.Authentication
{
    using ERP.Domain.Components;
    using System.Linq;
    using System.Security;

    /// <summary>
    /// Signs a user in against the authentication database and remembers who is signed in for
    /// the rest of the session.
    /// </summary>
    public static class Authentication
    {
        private static int? _authenticatedUserId;

        /// <summary>
        /// Returns the active, not deleted user with this name whose stored hash matches the
        /// password hashed with the user's salt; otherwise null, and nobody stays signed in.
        /// </summary>
        public static User Authenticate(string username, SecureString password, AuthenticationDatabaseContainer dbContext)
        {
            _authenticatedUserId = null;

            var user = dbContext.Users.FirstOrDefault(x => x.Username == username && !x.isDeleted && x.IsActive);
            if (user == null || user.Password != Security.Hash(password, true, user.Salt))
                return null;

            _authenticatedUserId = user.Id;
            return user;
        }

        public static int? GetAuthenticatedUserId() => _authenticatedUserId;

        public static void Clear() => _authenticatedUserId = null;
    }
}
