/*
 * Lists four dimensions, Artcolor to Artconfiguracion, valued implicitly 0 to 3.
 */
namespace ERP.Constants
{
    public enum Dimensionarticulo
    {
        Artcolor,
        Arttamaño,
        Artestilo,
        Artconfiguracion
    }
}
