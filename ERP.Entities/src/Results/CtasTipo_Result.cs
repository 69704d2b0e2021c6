/*
 * Holds two non-nullable strings, which are null until set, and a three-state bool? flag, with no
 * logic.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CtasTipo_Result
    {
        public string tipocuentaenum { get; set; }
        public string cuentaID { get; set; }
        public bool? nocargarenfiltro { get; set; }
    }
}
#pragma warning restore IDE1006
