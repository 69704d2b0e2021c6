/*
 * Repair variables numbered 0 to 3; the Síntoma identifier contains an accented letter.
 */
namespace ERP.Constants
{
    public enum VariablesReparacion
    {
        Condicion,
        Síntoma,
        Diagnostico,
        Solucion
    }
}
