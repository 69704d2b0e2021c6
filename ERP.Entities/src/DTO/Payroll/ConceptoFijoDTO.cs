using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Pairs a fixed payroll concept with the payroll name read for display.
    /// </summary>
    public class ConceptoFijoDTO
    {
        //Entidad de la base de datos
        public conceptofijo conceptofijo { get; set; }

        //Atributos temporales de consulta desde la entidad empleado
        /*-------------------------------------------------*/
        public string nomnomina { get; set; }//Nombre de la nomina
    }
}
