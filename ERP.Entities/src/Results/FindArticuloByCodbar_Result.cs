/*
 * Holds three string values, id, codbarra and articuloID, from one lookup row, with no logic.
 */
namespace ERP.Entities.Results
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class FindArticuloByCodbar_Result
    {
        public string id { get; set; }
        public string codbarra { get; set; }
        public string articuloID { get; set; }
    }
}
