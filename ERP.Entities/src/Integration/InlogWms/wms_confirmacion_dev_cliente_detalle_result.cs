/*
 * Detail row held in the cabecera result's detalles list, carrying a documentoID int, item id,
 * cantidad, cantmalestado, causalID and estado.
 */
namespace ERP.Entities.Integration.InlogWms
{
    public class wms_confirmacion_dev_cliente_detalle_result
    {
        public wms_confirmacion_dev_cliente_detalle_result()
        {            
        }

        public int codigo { get; set; }

        public int documentoID { get; set; }

        public string articuloID { get; set; }

        public decimal cantidad { get; set; }

        public decimal cantmalestado { get; set; }

        public string causalID { get; set; }

        public string estado { get; set; }

    }
}
