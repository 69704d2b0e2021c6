using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Lookup item for payroll concept subclasses, with the same shape as ClaseConceptoNominaDTO.
    /// </summary>
    public class SubClaseConceptoNominaDTO
    {
        //Entidad de la base de datos
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string nombreconcodigo { get; set; }
    }
}
