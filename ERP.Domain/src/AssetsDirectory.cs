/*
 * Enumerates seven asset categories, valued 0 to 6 by declaration order.
 */
using ERP.Domain.Utilities;

namespace ERP.Domain
{
    public enum AssetsDirectory
    {
        CustomerAssets,
        SqlUpdates,
        ViewsAndFunctions,
        Versions,
        ProductActivation,
        DynapackGatewayFunctions,
        ApplicationClient
    }
}
