namespace ERP.Database
{
    /// <summary>
    /// What a BOM makes, as stored in Bom.Type. Box 0, sheet 1, bag 2, prototype 4 and roll cut 5
    /// are the stored codes the filters, the prototype copy and the roll cut forms use; the names
    /// the screens spell otherwise stand beside them with the same code.
    /// </summary>
    public enum BomType
    {
        Box = 0,
        BOX = Box,
        Order = 1,
        SHEET = Order,
        Bag = 2,
        BAG = Bag,
        PalletizingOrder = 3,
        Prototype = 4,
        TEMPLATE = Prototype,
        RollCut = 5,
        ROLL = RollCut,
        BugetForReport = 6,
        Assembled = 7
    }
}
