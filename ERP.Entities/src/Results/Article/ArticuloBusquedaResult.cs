/*
 * Article search row with string tipo and codigo, two text fields and an inactivo flag, as
 * auto-properties without change notification.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Article
{
    public class ArticuloBusquedaResult : BindableBase
    {
        public string tipo { get; set; }

        public string codigo { get; set; } 
        
        public string detalle { get; set; }
        
        public string nombrepres { get; set; }
        
        public bool inactivo { get; set; }

    }
}
