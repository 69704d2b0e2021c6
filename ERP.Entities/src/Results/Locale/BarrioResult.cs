/*
 * Bindable barrio row with its ciudad id and name; inactivo is nullable, so unknown stays distinct
 * from false.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Locale
{
    public class BarrioResult:BindableBase
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public bool? inactivo { get; set; }
        public string ciudadID { get; set; }
        public string nomCiudad { get; set; }
    }
}
