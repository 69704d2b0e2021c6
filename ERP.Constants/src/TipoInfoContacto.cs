/*
 * Contact info kinds numbered 0 to 5, with Nunguno as 0.
 */
namespace ERP.Constants
{
    public enum TipoInfoContacto
    {
        Nunguno, Telefono, Email, URL, Telex, Fax
    }
}
