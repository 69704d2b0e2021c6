namespace ERP.Database
{
    /// <summary>
    /// Role of a component in a multi-BOM (MultiBomComponent.Type).
    /// </summary>
    public enum MultiBomComponentType
    {
        FinalProduct,
        Sheet,
        ProcessedPaper,
        Accessory
    }
}
