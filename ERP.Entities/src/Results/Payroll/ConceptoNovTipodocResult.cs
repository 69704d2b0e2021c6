/*
 * Result row mapping a tipodoID to a conceptonominaID, with the text nomconceptonomi, a tipo and
 * an integer cada.
 */
namespace ERP.Entities.Results.Payroll
{
    public class ConceptoNovTipodocResult
    {
        public int id { get; set; }
        public string tipodoID { get; set; }
        public string conceptonominaID { get; set; }
        public string nomconceptonomi { get; set; }
        public string tipo { get; set; }
        public int cada { get; set; }
    }
}
