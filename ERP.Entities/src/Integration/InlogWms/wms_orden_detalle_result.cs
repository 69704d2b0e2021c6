/*
 * Detail line with an int documentoID, item id, decimal cantidadunds and a decimal numfic of the
 * same type as the header's.
 */
namespace ERP.Entities.Integration.InlogWms
{
    public class wms_orden_detalle_result
    {
        public wms_orden_detalle_result()
        {            
        }

        public int documentoID { get; set; }

        public string articuloID { get; set; }

        public decimal cantidadunds { get; set; }

        public decimal numfic { get; set; }

    }
}
