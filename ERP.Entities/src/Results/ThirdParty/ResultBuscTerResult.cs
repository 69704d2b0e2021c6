
/*
 * Holds one third-party search hit: id, parent id, class and check digit, name parts and a
 * composed full name, addresses, phones, mobile, email and city, and flags for inactive and
 * legal-person status.
 */
namespace ERP.Entities.Results.ThirdParty
{
    public class ResultBuscTerResult
    {
        public string id { get; set; }
        public string idpadre { get; set; }
        public string claseid { get; set; }
        public string digver { get; set; }
        public bool inactivo { get; set; }
        public bool perjuridic { get; set; }
        public string regimen { get; set; }
        public string nombre { get; set; }
        public string nombrecompleto { get; set; }
        public string apellido1 { get; set; }
        public string apellido2 { get; set; }
        public string nombre2 { get; set; }
        public string direccion { get; set; }
        public string direccion2 { get; set; }
        public string telefono { get; set; }
        public string telefono2 { get; set; }
        public string movil { get; set; }
        public string email { get; set; }
        public string ciudadID { get; set; }
        public string nomciudad { get; set; }
        /// <summary>
        /// The role flags are independent booleans, so one record can be customer, supplier,
        /// employee, seller and branch at once.
        /// </summary>
        public bool escliente { get; set; }
        public bool esproveedor { get; set; }
        public bool esempleado { get; set; }
        public bool esvendedor { get; set; }
        public bool essucursal { get; set; }
    }
}
