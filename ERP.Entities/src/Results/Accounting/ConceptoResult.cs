/*
 * Plain row with codigox, two account IDs, detalle, tipo and nomtipo texts, and a valor that stays
 * null when no amount is set.
 */
namespace ERP.Entities.Results.Accounting
{
    public class ConceptoResult
    {
        public string codigox { get; set; }
        public string cuentaID { get; set; }
        public string cuenta2ID { get; set; }
        public string detalle { get; set; }
        public string tipo { get; set; }
        public string nomtipo { get; set; }

        public decimal? valor { get; set; }
    }
}
