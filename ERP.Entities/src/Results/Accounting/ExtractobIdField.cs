/*
 * Holds a single integer id and nothing else.
 */
namespace ERP.Entities.Results.Accounting
{
    public class ExtractobIdField
    {
        public int id { get; set; }

    }
}
