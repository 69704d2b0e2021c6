using System.Runtime.CompilerServices;

namespace ERP.Lic
{
    /// <summary>
    /// Serial de activación de una empresa
    /// </summary>
    public class SerialActivationEnterprise
    {
        /// <summary>
        /// The serial of the customer enterprise
        /// </summary>
        public string Serial
        {
            get;
            set;
        }

        /// <summary>
        /// El código de recurso de la empresa del cliente.
        /// </summary>
        public int LicResourceID
        {
            get;
            set;
        }

        /// <summary>
        /// El id del tercero asociado a la empresa.
        /// Se asigna null si no viene retcercero en la licencia
        /// </summary>
        public string ThirdPartyID
        {
            // Text rather than a number, so null can mark a licence with no third party.
            get;
            set;
        }

        /// <summary>
        /// The third name
        /// </summary>
        public string ThirdName
        {
            get;
            set;
        }

        /// <summary>
        /// Base de datos de la licencia
        /// </summary>
        public string AuthorizedDatabase
        {
            get;
            set;
        }
    }
}
