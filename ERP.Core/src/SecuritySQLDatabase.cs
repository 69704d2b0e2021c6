/*
 * Wraps one ERPContext so callers can check role membership and read the server time without
 * passing the context each time. Every method forwards to SQLUtil or to the context.
 */
using ERP.Constants;
using ERP.DAL.Core;
using System;
using System.Threading.Tasks;

namespace ERP.Core
{
    public class SecuritySQLDatabase
    {
        ERPContext DC;

        public SecuritySQLDatabase(ERPContext DC)
        {
            this.DC = DC;
        }

        public bool CurrentUserIsMember(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            return SQLUtil.CurrentUserIsMember(DC, RoleOGroup, throwExceptionIfNotIsMember);
        }

        public async Task<bool> CurrentUserIsMemberAsync(string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            return await SQLUtil.CurrentUserIsMemberAsync(DC, RoleOGroup, throwExceptionIfNotIsMember);
        }

        public bool CurrentUserIsMemberRoleDenied(RolesPermiso rolesPermiso, bool throwExceptionIfNotIsMember = false)
        {
            // The enum member's name is used as the role or group text, so it must match the
            // database name.
            return SQLUtil.CurrentUserIsMember(DC, rolesPermiso.ToString(), throwExceptionIfNotIsMember);
        }

        public DateTime GetDateTime()
        {
            return DC.GetDateTime();
        }
    }
}
