/*
 * Groups the record lists sent together in one download synchronization, one List per record type;
 * no constructor assigns them, so every list stays null until a caller sets it.
 */
using System.Collections.Generic;

namespace ERP.Entities.Mobile.DTO
{
    public class GroupDownloadDataSynchronizationDTO
    {
        public List<articulobase> Articulobases { get; set; }    
        public List<articulo> Articulos { get; set; }   
        public List<presentacion> Presentaciones { get; set; }
        public List<precio> Precios { get; set; }
        public List<tercero> Terceros { get; set; }
        public List<cliente> Clientes { get; set; }
        public List<saldoscxc> Saldoscxc { get; set; }
        public List<saldosart> Saldosart { get; set; }
    }
}
