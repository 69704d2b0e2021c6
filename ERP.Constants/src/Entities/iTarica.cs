/*
 * Declares the rate type behind iempresa.reteicadescon, holding pica and monto decimals and a link
 * to an itarbomb through tarbombID and tarbomb.
 */
namespace ERP.Constants.Entities
{
    public interface itarica
    {
        public string codigo {get; set; }
        public string detalle { get; set; }
        public decimal pica { get; set; }
        public decimal monto { get; set; }
        public string ctareticaID { get; set; }
        public string tarbombID { get; set; }
        public int tiporetencion { get; set; }
        public itarbomb tarbomb { get; set; }
    }
}
