/*
 * Holds an Id, the two licensee names and TerceroID. It derives BindableBase, but no property
 * calls OnPropertyChanged.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results
{
    /// <summary>
    /// Entidad de resultado UserAccount
    /// </summary>
    public class UserAccountResult : BindableBase
    {
        public int Id { get; set; }

        public string NombreLicenciatario { get; set; }

        public string NombreComercialLicenciatario { get; set; }

        public string TerceroID { get; set; }
    }
}
