/*
 * Holds a quality plus sheet width, length and M2Sheet values together as a plain data result,
 * with no logic.
 */
using ERP.Database;

namespace ERP.Domain.Helpers
{
    public class GetQualityAndDimensionsFromProductResult
    {
        public Quality Quality { get; set; }
        public decimal SheetWidth { get; set; }
        public decimal SheetLength { get; set; }
        public decimal M2Sheet { get; set; }
    }
}
