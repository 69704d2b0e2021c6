/*
 * Payment data for one employee: contract, identifier and its class, amount, bank account and
 * account type, bank code, bank third party and bank name.
 */
namespace ERP.Entities.DTO.Payroll
{
    public class PagoEmpleadoDTO
    {
        public int? contratoID { get; set; }
        public string empleadoKS { get; set; } = null!;
        public string claseidentiempleado { get; set; } = null!;
        public decimal valorpago { get; set; }
        public string cuentabancaria { get; set; } = null!;
        public string tipocuentabanc { get; set; } = null!;
        public string codigobanco { get; set; } = null!;
        public string tercerobancoID { get; set; } = null!;
        public string nombreBanco { get; set; } = null!;
    }
}
