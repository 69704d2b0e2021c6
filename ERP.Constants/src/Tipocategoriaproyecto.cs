/*
 * Project category kinds with explicit values 0 to 4, Ninguno being 0.
 */
namespace ERP.Constants
{
    public enum Tipocategoriaproyecto
    {
        Ninguno = 0,
        Ingresos = 1,
        Hora = 2,
        Costo = 3,
        Articulo = 4
    }
}
