/*
 * Declares one private promocion extension, LimpiarTotales, whose body has no statements.
 */
using ERP.Entities.Mobile;
namespace ERP.Sales
{
    static class ExtensionsPromocion
    {

        private static void LimpiarTotales(this promocion promocion)
        {
        }
    }
}
