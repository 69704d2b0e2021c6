/*
 * Holds just an id and a valor text.
 */
namespace ERP.Entities.Results.Accounting
{
    public class ParamMediosNatResult
    {
        public int id { get; set; }
        public string valor { get; set; }
    }
}
