using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Lookup item for payroll concept classes; nombreconcodigo holds the text shown combining name
    /// and code.
    /// </summary>
    public class ClaseConceptoNominaDTO
    {
        //Entidad de la base de datos
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string nombreconcodigo { get; set; }
    }
}
