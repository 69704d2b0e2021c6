/*
 * Transport packing kinds: Unitario is 0, the default, and Embalaje is 1.
 */
namespace ERP.Constants
{
    public enum TipoEmpaqueTransporte
    {
        Unitario,
        Embalaje
    }
}
