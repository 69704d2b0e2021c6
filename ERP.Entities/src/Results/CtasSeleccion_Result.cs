/*
 * Holds the same three members as CtasTipo_Result plus a nullable empresaID, with no logic.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CtasSeleccion_Result
    {
        public string tipocuentaenum { get; set; }
        public string cuentaID { get; set; }
        public bool? nocargarenfiltro { get; set; }
        public int? empresaID { get; set; }
    }
}
#pragma warning restore IDE1006
