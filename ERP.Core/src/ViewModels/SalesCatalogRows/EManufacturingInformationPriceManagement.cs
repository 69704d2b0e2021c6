namespace ERP.Core.ViewModels.SalesCatalogRows
{
    /// <summary>
    /// How prices are kept (setting ManufacturingInformations.PriceManagement): the value is the
    /// quantity a price refers to, so an imported price is divided by it to give the unit price.
    /// </summary>
    public enum EManufacturingInformationPriceManagement
    {
        PerUnit = 1,
        PerThousand = 1000
    }
}
