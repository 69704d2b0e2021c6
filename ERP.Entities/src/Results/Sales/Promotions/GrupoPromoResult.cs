/*
 * Promotion group record whose text form is its name followed by an active or inactive tag.
 */
namespace ERP.Entities.Results.Sales.Promotions
{
    public class GrupoPromoResult
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public bool activo { get; set; }
        public string basepuntos { get; set; }
        public int empresaID { get; set; }

        public override string ToString() { return nombre + (activo ? " - (Activo)" : " - (Inactivo)"); }
    }
}
