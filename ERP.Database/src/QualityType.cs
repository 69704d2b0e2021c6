/*
 * Lists the kinds a Quality can have, read through Quality.Type. Members take implicit values from
 * 0 in written order, from CorrugatedSheet at 0 through Generic at 26. Inserting or reordering
 * members therefore changes the number behind every later name.
 */
namespace ERP.Database
{
    /// <summary>
    /// Kind of a quality (Quality.Type).
    /// </summary>
    public enum QualityType
    {
        CorrugatedSheet,
        FoldingCarton,
        Bag,
        BagHandle,
        BagQuality,
        ConversionKit,
        Corrugated_sheet,
        Estimated,
        FACED,
        FoldingBox,
        FoldingCartonBoard,
        ForAccessoriesAndCorrugates,
        ForBagApplication,
        Kit,
        Murado,
        PAPER_SHEET,
        Recommended,
        RecycledPlainSuperior,
        Sheeting,
        Suggested,
        Technical,
        Virtual,
        VirtualCardboard,
        VirtualEmptyCardboard,
        ByFluteWithoutMinimumQuantity,
        Bobbin,
        Generic
    }
}
