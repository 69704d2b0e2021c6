/*
 * Bindable ciudad row with its dpto id and name and a Seleccionada flag, all plain
 * auto-properties.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class CiudadResult:BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string dptoID { get; set; }  
        public string nomDpto { get; set; }
        public bool Seleccionada { get; set; }
    }
}
