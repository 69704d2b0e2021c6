/*
 * Holds one warehouse row with its data area, optional parent warehouse, display names for both,
 * and a company-warehouse link ID.
 */
namespace ERP.Entities.Mobile.Results.Inventory
{
    public class BodegaResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }


        public int? areadatosID { get; set; }
        public string nomaredatos { get; set; }


        public string bodegapadreID { get; set; }
        public string nombodegapadre { get; set; }

        public int empresabodegaID { get; set; }
    }
}
