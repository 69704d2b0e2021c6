/*
 * Records one tracking point: an int id, the fechahora and geocoordenada it was taken at, the
 * tercero and vendedor ids and names, an observacion, and tipo and numero strings, scoped by
 * empresaID.
 */
using System;

namespace ERP.Entities.Mobile.DTO
{
    public class seguimientorutaDTO
    {
        public int id { get; set; }
        public DateTime fechahora { get; set; }
        public string geocoordenada { get; set; }
        public string terceroID { get; set; }
        public string nomtercero { get; set; }
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }      
        public string observacion { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public int empresaID { get; set; }
    }
}
