/*
 * Bindable zona row carrying codigo, nombre, and a ccostoID with its name.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class ZonaResult:BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string ccostoID { get; set; }
        public string nomccosto { get; set; }
    }
}
