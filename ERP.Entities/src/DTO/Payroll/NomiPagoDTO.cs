/*
 * One payment line: a bank account, account type, full name and amount, keyed by a composite
 * string id.
 */
namespace ERP.Entities.DTO.Payroll
{
    public class NomiPagoDTO
    {
        public string id { get; set; }//tercerobancoID-cuentabanco
        public string cuentabanco { get; set; }//cuentabanco
        public string ctatipo { get; set; }//ctatipo
        public string nombrecompleto { get; set; }//nombrecompleto
        public decimal valor { get; set; }//valor
    }
}
