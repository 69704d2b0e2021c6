/*
 * Detail row with its own numfic, an item id, a decimal cantidadund and an aptnap string.
 */
namespace ERP.Entities.Integration.InlogWms
{
    public class wms_confirmacion_dev_proveedor_detalle_result
    {
        public wms_confirmacion_dev_proveedor_detalle_result()
        {            
        }

        public int numfic { get; set; }

        public string articuloID { get; set; }

        public decimal cantidadund { get; set; }

        public string aptnap { get; set; }

    }
}
