namespace ERP.Domain.Enums
{
    /// <summary>
    /// The kinds of measure unit the catalogue screens offer, as stored in MeasureUnit.Type (the
    /// codes of MeasureUnitTypeEnum: unit 0, metre 2, square metre 4, kilogram 7); a board's
    /// caliper, which that list lacks, takes the next code. The other members are the same kinds
    /// under the names the quality catalogue rows filter by, and the piece and square-metre kinds a
    /// subcontractor work catalogue is priced in.
    /// </summary>
    public enum MeasureUnitType
    {
        Unit = 0,
        Linear = 2,
        Surface = 4,
        Weight = 7,
        Caliper = 14,
        Default = Unit,
        UnitMeasure = Unit,
        Confection = Unit,
        PurchaseandSalesUnit = Surface,
        QualityCatalog = Surface,
        Higiaenic = Weight,
        Piece = Unit,
        General = Surface
    }
}
