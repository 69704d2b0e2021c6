/*
 * Reports the outcome for one entity in an integration request: the entity key, a
 * ResponseTypeMessage type and a description. All three are set through the constructor and can
 * still be changed afterwards.
 */
using ERP.Constants.Others;
namespace ERP.Entities.Integration;

public class RequestResponse
{
    public RequestResponse(string entityKey, ResponseTypeMessage type, string description) {
        EntityKey = entityKey;
        Type = type;
        Description = description;
    }
    public string EntityKey { get; set; }
    public ResponseTypeMessage Type { get; set; }
    public string Description { get; set; }
}
