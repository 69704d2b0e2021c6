/*
 * Extends a web API client base with a bearer token and a tenant header for calls to ERP services.
 * The constructor stores the environment, the tenant id and an optional token.
 * CreateAndConfigureHttpClient adds the token and a TenantId header to the client the base builds.
 * GetAuthorizationToken finds the token endpoint of the environment's SSO service through
 * discovery, requests a token, stores it and clears HC so that the next request builds a client
 * carrying the new token. ConfiguredUri lets appSettings replace the built-in service addresses.
 */
using Fennetix.Common.WebApi.Client;
using ERP.Constants;
using IdentityModel.Client;
using System.Net.Http;

namespace ERP.Core.Proxies;

public class BaseErpSecuredHttpModel : HttpModelBase
{
    #region Constants

    public const String AuthorizationHeaderName = "Authorization";

    #endregion

    #region Fields

    protected ApplicationEnvironment ApplicationEnvironment;

    #endregion

    #region Properties

    public String AuthorizationType { get; set; }
    public String AuthorizationToken { get; set; }
    public Int32 TenantId { get; set; }

    #endregion

    #region Ctor

    /// <summary>
    /// authToken is stored only when it is non-empty, so an empty string leaves AuthorizationToken
    /// null and no bearer header is set.
    /// </summary>
    public BaseErpSecuredHttpModel(String serviceUri, ApplicationEnvironment applicationEnvironment, Int32 tenantId, String authToken = null)
        : base(serviceUri)
    {
        this.ApplicationEnvironment = applicationEnvironment;

        if (String.IsNullOrEmpty(authToken) == false)
        {
            this.AuthorizationToken = authToken;
        }

        this.TenantId = tenantId;
    }

    #endregion

    #region Methods

    /// <summary>
    /// A service address set in the configuration (appSettings) under key replaces the built-in one.
    /// </summary>
    protected static String ConfiguredUri(String key, String builtInUri)
    {
        String configured = System.Configuration.ConfigurationManager.AppSettings[key];
        return String.IsNullOrEmpty(configured) ? builtInUri : configured;
    }

    /// <summary>
    /// Without a token no Authorization header is added, but the TenantId header is always sent as
    /// the decimal text of the id; for example, tenant 7 gives TenantId: 7.
    /// </summary>
    public override System.Net.Http.HttpClient CreateAndConfigureHttpClient()
    {
        System.Net.Http.HttpClient hc = base.CreateAndConfigureHttpClient();

        if (String.IsNullOrEmpty(this.AuthorizationToken) == false)
        {
            hc.SetBearerToken(this.AuthorizationToken);
        }

        hc.DefaultRequestHeaders.Add("TenantId",$"{this.TenantId}");

        return hc;
    }

    /// <summary>
    /// Any environment other than Dev, Stage or Produccion leaves the address null, which throws
    /// before any network call. Failed discovery and failed token requests both surface as
    /// InvalidOperationException, wrapping the library's exception.
    /// </summary>
    public async Task<TokenResponse> GetAuthorizationToken(ApplicationEnvironment destinationEnvironment, String clientId, String clientSecret, String scope, String userName = null,
        String password = null)
    {
        String uriServiceToken = null;
        if (destinationEnvironment == ApplicationEnvironment.Dev)
        {
            uriServiceToken = ConfiguredUri("SsoUri.Dev", "https://sso-dev.example/");
        }
        else if (destinationEnvironment == ApplicationEnvironment.Stage)
        {
            uriServiceToken = ConfiguredUri("SsoUri.Stage", "https://sso-stage.example/");
        }
        else if (destinationEnvironment == ApplicationEnvironment.Produccion)
        {
            uriServiceToken = ConfiguredUri("SsoUri.Produccion", "https://sso.example/");
        }

        if(String.IsNullOrEmpty(uriServiceToken))
        {
            throw new InvalidOperationException("No definió una URL de API válida para obtener el token de seguridad");
        }

        HttpClient client = new HttpClient();

        DiscoveryDocumentResponse disco = await client.GetDiscoveryDocumentAsync(uriServiceToken).ConfigureAwait(false);
        if (disco.IsError)
        {
            throw new InvalidOperationException("No se pudo descubrir la URL de seguridad.", disco.Exception);
        }

        TokenClientOptions tokenClientOptions = new TokenClientOptions
        {
            Address = disco.TokenEndpoint,
            ClientId = clientId,
            ClientSecret = clientSecret
        };

        TokenClient tc = new TokenClient(() => client, tokenClientOptions);
        TokenResponse tokenResponse = null;
        // The password grant needs both the user name and the password to be non-empty; if either
        // is missing, the client credentials grant is used with the same scope.
        if (String.IsNullOrEmpty(userName) == false && String.IsNullOrEmpty(password) == false) // if user credentials were provided, use the password grant type
        {
            tokenResponse = await tc.RequestPasswordTokenAsync(userName, password, scope).ConfigureAwait(false);
        }
        else // if not, then use the client credentials grant type
        {
            tokenResponse = await tc.RequestClientCredentialsTokenAsync(scope).ConfigureAwait(false);
        }

        if (tokenResponse.IsError)
        {
            throw new InvalidOperationException("No se pudo obtener el token de seguridad. " + tokenResponse.ErrorDescription, tokenResponse.Exception);
        }

        // These are set only after a successful response, so a failed request keeps any earlier
        // token.
        this.AuthorizationType = "Bearer";
        this.AuthorizationToken = tokenResponse.AccessToken;
        this.HC = null; //to force recreate the HttpClient the next time we make a request

        return tokenResponse;
    }

    #endregion
}
