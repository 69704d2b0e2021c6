/*
 * Holds one department with its country code and country name, on top of BindableBase.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile.Results.Locale
{
    public class DptoResult : BindableBase
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public string paisID { get; set; }
        public string nomPais { get; set; }
    }
}
