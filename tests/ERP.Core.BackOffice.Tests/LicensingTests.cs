using ERP.Constants;
using ERP.Core.Proxies;
using Fennetix.Licensing.Constants;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// The licensing service and its sign-in server out of reach (App.config points both at a
    /// closed port here): no token is given and the licence resources are not read.
    /// </summary>
    public class LicensingTests
    {
        [Fact]
        public async Task WithTheServersOutOfReachSignInAndTheLicenceResourcesAreRefused()
        {
            var proxy = new LicensingProxy(LicensingProxy.GetLicensingUri(ApplicationEnvironment.Dev), ApplicationEnvironment.Dev, 1);

            var refusal = await Assert.ThrowsAsync<InvalidOperationException>(() => proxy.GetAuthorizationToken("usuario", "clave"));
            Assert.Equal("No se pudo descubrir la URL de seguridad.", refusal.Message);
            Assert.Null(proxy.AuthorizationToken);

            await Assert.ThrowsAsync<HttpRequestException>(() => proxy.GetUserAccountResourcesAppTenantDtos(default(GlobalPlatformResourceIds), CancellationToken.None));
        }

        [Fact]
        public async Task AnEnvironmentWithNoServerIsRefusedBeforeAnyCall()
        {
            Assert.Null(LicensingProxy.GetLicensingUri(ApplicationEnvironment.NoEstablecido));
            var proxy = new LicensingProxy("http://127.0.0.1:9/", ApplicationEnvironment.NoEstablecido, 1);

            var refusal = await Assert.ThrowsAsync<InvalidOperationException>(() => proxy.GetAuthorizationToken("usuario", "clave"));
            Assert.Equal("No definió una URL de API válida para obtener el token de seguridad", refusal.Message);
        }
    }
}
