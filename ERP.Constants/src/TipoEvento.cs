/*
 * Event kinds start at 1, so the default value 0 names no member.
 */
namespace ERP.Constants
{
    public enum TipoEvento
    {
        Nuevo = 1,
        Modifica = 2,
        Elimina = 3
    }
}
