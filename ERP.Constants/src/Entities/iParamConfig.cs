/*
 * Declares a key-value setting whose id and valor are both strings.
 */
namespace ERP.Constants.Entities
{
    public interface iparamconfig
    {
        string id { get; set; }
        string valor { get; set; }
    }
}
