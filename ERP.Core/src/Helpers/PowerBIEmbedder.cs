/*
 * An internal class with only an empty public constructor, holding no state or behavior.
 */
namespace ERP.Core.Helpers
{
    internal class PowerBIEmbedder
    {
        public PowerBIEmbedder()
        {
        }
    }
}
