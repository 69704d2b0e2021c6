/*
 * Links a supplier to an article, with an active flag and a fechadesde to fechahasta date range,
 * keyed by an integer id.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.DTO.Article
{
    public class ProvArtDTO 
    {
        public int id { get; set; }
        public bool activo { get; set; }
        
        public string proveedorID { get; set; }

        public string articuloID { get; set; }

        public DateTime fechadesde { get; set; }

        public DateTime fechahasta { get; set; }
    }
}
