/*
 * String-only record of one party's identity, name parts, country, city, address and contact data,
 * with no validation or formatting.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Payroll
{
    public class EmployedForElectronicPayRollResult : BindableUI
    {
        public string NumeroIdentificacion { get; set; }
        /// <summary>
        /// Kept as text next to NumeroIdentificacion and not computed from it.
        /// </summary>
        public string DV { get; set; }
        public string NomComercial { get; set; }
        public string Email { get; set; }
        public string NombreORazonSocial { get; set; }
        public string OtrosNombresOSegundoNombre { get; set; } 
        public string Apellido1 { get; set; }
        public string Apellido2 { get; set; }
        public string CodPais { get; set; }
        public string CodCiudad { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; } 
        public string Movil { get; set; }
    }
}
