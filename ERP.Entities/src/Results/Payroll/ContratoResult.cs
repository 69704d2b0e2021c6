/*
 * Small result row with id, terceroID, nomempleado and numcontrato, plus a nested
 * nomiresuliquidanomina object in InfoAjusteFinal.
 */
namespace ERP.Entities.Results.Payroll
{
    public class ContratoResult
    {
        public int id { get; set; }
        public string terceroID { get; set; }
        public string nomempleado { get; set; }
        public string numcontrato { get; set; }
        public nomiresuliquidanomina InfoAjusteFinal { get; set; }

    }
}
