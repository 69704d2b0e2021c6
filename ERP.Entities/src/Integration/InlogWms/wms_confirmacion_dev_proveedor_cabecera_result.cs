/*
 * Header result with an int numfic, estado, terceroID and a fecha that defaults to
 * DateTime.MinValue; detalles starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_confirmacion_dev_proveedor_cabecera_result
    {
        public wms_confirmacion_dev_proveedor_cabecera_result()
        {            
        }

        public int numfic { get; set; }

        public string estado { get; set; }

        public string terceroID { get; set; }

        public DateTime fecha { get; set; }

        public List<wms_confirmacion_dev_proveedor_detalle_result> detalles { get; set; } = new List<wms_confirmacion_dev_proveedor_detalle_result>();
    }
}
