/*
 * Four transport catalog kinds, valued 0 to 3 by position.
 */
using ERP.Domain.Utilities;

namespace ERP.Domain.Helpers
{
    public enum TransportCatalogType
    {
		Distance, 
		City, 
		Area, 
		Flute
    }
}
