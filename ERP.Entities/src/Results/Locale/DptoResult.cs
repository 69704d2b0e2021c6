/*
 * Bindable dpto row carrying codigo, nombre, and its pais id and name.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class DptoResult: BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string paisID { get; set; }
        public string nomPais { get; set; }
    }
}
