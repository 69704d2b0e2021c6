using Fennetix.Common.Core;

namespace ERP.Entities.DTO.General
{
    /// <summary>
    /// Company banking details for payment files.
    /// </summary>
    public class InfoEmpresaBancoDTO
    {
        public int empresaID { get; set; }//ID Empresa
        public string empresaKS { get; set; }//Id Empresa
        /// <summary>
        /// Check digit of the company identification, kept apart from empresaKS.
        /// </summary>
        public string digverempresa { get; set; } //Digito de verificación
        public string claseidempresa { get; set; } //Clase ID
        public string cuentabancaria { get; set; } //Número Cuenta
        public string tipocuentabanc { get; set; } //Tipo Cuenta
        /// <summary>
        /// Bank code of the bank third party named in nomtercerobanco.
        /// </summary>
        public string codigobanco { get; set; } //Código Banco
        public string nomtercerobanco { get; set; } //Nombre Tercero Banco
        public string tercerobancoID { get; set; } //Id Tercero Banco
    }
}
