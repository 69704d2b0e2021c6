/*
 * Fourteen measure units valued 0 to 13 by position, so inserting a member renumbers every later
 * one.
 */
namespace ERP.Domain.Helpers
{
    public enum MeasureUnitTypeEnum
    {
        Unit,
        Kilometer,
        Meter,
        SquareCentimeter,
        SquareMeter,
        CubicMeter,
        Gram,
        Kilogram,
        Quintal,
        Tonne,
        Pound,
        Liter,
        Gallon,
        Hour
    }
}
