/*
 * Lists three entity kinds valued implicitly 0 to 2 in declaration order.
 */
namespace ERP.Constants
{
    public enum EntidadReclasificarPropiedadMovimientosEnum
    {
        Cuentas,
        CentroCostos,
        AreaDatos,
    }
}
