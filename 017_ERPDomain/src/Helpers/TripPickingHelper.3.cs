using ERP.Domain.DTO;
using ERP.Globals;
using ERP.Globals.DomainExtensions;

namespace ERP.Domain.Helpers
{
    public static partial class TripPickingHelper
    {
        
    }
}
