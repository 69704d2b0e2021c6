/*
 * Log entry with fecha and mensaje; tipomensaje starts as "normal" unless it is set.
 */
using System;

namespace ERP.Entities.Integration.InlogWms
{
    public class wms_log_result
    {
        public wms_log_result()
        {            
        }

        public DateTime fecha { get; set; }

        public string mensaje { get; set; }

		public string tipomensaje { get; set; } = "normal";
    }
}
