
namespace ERP.Domain.Helpers
{
    public static partial class TripPickingHelper
    {
        
    }
}
