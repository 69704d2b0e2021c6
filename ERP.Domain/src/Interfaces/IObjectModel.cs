/*
 * Exposes a settable string identifier under the name _id.
 */
namespace ERP.Domain.Interfaces
{
    public interface IObjectModel
    {
        string _id { get; set; }
    }
}
