namespace ERP.Database
{
    /// <summary>
    /// What a BOM makes, as stored in Bom.Type. Box 0, sheet 1, bag 2 and prototype 4 are the
    /// stored codes the filters and the prototype copy use; the names the screens spell otherwise
    /// stand beside them with the same code.
    /// </summary>
    public enum BomType
    {
        Box = 0,
        BOX = Box,
        Order = 1,
        SHEET = Order,
        Bag = 2,
        BAG = Bag,
        RollCut = 3,
        ROLL = RollCut,
        Prototype = 4,
        TEMPLATE = Prototype,
        PalletizingOrder = 5,
        BugetForReport = 6,
        Assembled = 7
    }
}
