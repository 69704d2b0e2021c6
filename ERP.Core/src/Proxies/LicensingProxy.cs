/*
 * Licensing web API client that reuses the secured base model's token and tenant headers.
 * GetLicensingUri picks the service address for each environment. The two-argument
 * GetAuthorizationToken requests a token for the proxy's own environment with fixed client
 * settings and the given user credentials. Later calls, such as the resource lookup, then send
 * that token.
 */
using Fennetix.Licensing.Constants;
using Fennetix.Licensing.Dto;
using ERP.Constants;
using IdentityModel.Client;

namespace ERP.Core.Proxies;

public class LicensingProxy : BaseErpSecuredHttpModel
{
    #region Ctor

    public LicensingProxy(String serviceUri, ApplicationEnvironment applicationEnvironment, Int32 tenantId, String authToken = null) : base(serviceUri, applicationEnvironment, tenantId, authToken)
    {

    }

    #region Methods

    public async Task<TokenResponse> GetAuthorizationToken(String userName, String password)
    {
        return await this.GetAuthorizationToken(this.ApplicationEnvironment, "<client-id>", "<client-secret>", "CloudCenterWebApi.read", userName, password);
    }

    /// <summary>
    /// The result is null for any environment other than the three listed, because the switch has
    /// no default case.
    /// </summary>
    public static String GetLicensingUri(ApplicationEnvironment applicationEnvironment)
    {
        String uri = null;

        switch (applicationEnvironment)
        {
            case ApplicationEnvironment.Dev:
                uri = ConfiguredUri("LicensingUri.Dev", "https://licensing-dev.example/"); break;
            case ApplicationEnvironment.Stage:
                uri = ConfiguredUri("LicensingUri.Stage", "https://licensing-stage.example/"); break;
            case ApplicationEnvironment.Produccion:
                uri = ConfiguredUri("LicensingUri.Produccion", "https://licensing.example/"); break;
        }

        return uri;
    }

    /// <summary>
    /// The enum value goes into the route as its integer; for example, a member with value 3 gives
    /// api/UserAccountResource/apptenant/platform/3.
    /// </summary>
    public async Task<List<UserAccountResourceAppTenantDto>> GetUserAccountResourcesAppTenantDtos(GlobalPlatformResourceIds globalPlatformResourceId, CancellationToken cancellationToken)
    {
        return await this.GetAsync<List<UserAccountResourceAppTenantDto>>($"api/UserAccountResource/apptenant/platform/{(int)globalPlatformResourceId}");
    }

    #endregion Methods

    #endregion Ctor
}
