using ERP.Domain.Helpers;

namespace ERP.Domain.Enums
{
    /// <summary>
    /// MeasureUnit.Type codes (those of MeasureUnitTypeEnum) under the names the catalogue screens
    /// filter their units by.
    /// </summary>
    public static class MeasureUnitType
    {
        public const int Default = (int)MeasureUnitTypeEnum.Unit;
        public const int UnitMeasure = (int)MeasureUnitTypeEnum.Unit;
        public const int Confection = (int)MeasureUnitTypeEnum.Unit;
        public const int Caliper = (int)MeasureUnitTypeEnum.Meter;
        public const int PurchaseandSalesUnit = (int)MeasureUnitTypeEnum.SquareMeter;
        public const int QualityCatalog = (int)MeasureUnitTypeEnum.SquareMeter;
        public const int Weight = (int)MeasureUnitTypeEnum.Kilogram;
        public const int Higiaenic = (int)MeasureUnitTypeEnum.Kilogram;
    }
}
