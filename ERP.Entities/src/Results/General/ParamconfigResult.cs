/*
 * Key and value pair, both strings; this class does not parse Valor.
 */
namespace ERP.Entities.Results.General
{
    public class ParamconfigResult
    {
        public string Id { get; set; }
        public string Valor { get; set; }
    }
}
