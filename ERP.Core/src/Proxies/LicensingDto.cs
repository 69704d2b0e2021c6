namespace Fennetix.Licensing.Dto
{
    /// <summary>
    /// A user account's resource in one application tenant, as the licensing service lists it.
    /// The proxy only hands the list on; nothing here reads its members.
    /// </summary>
    public class UserAccountResourceAppTenantDto
    {
    }
}

namespace Fennetix.Licensing.Constants
{
    /// <summary>
    /// Resource of the licensing platform, sent in the route as its number.
    /// </summary>
    public enum GlobalPlatformResourceIds
    {
    }
}
