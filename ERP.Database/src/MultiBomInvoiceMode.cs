namespace ERP.Database
{
    /// <summary>
    /// How the rows of a multi-BOM order are invoiced (Order.MultiBomInvoiceType): each component,
    /// or the assembled kit in their place.
    /// </summary>
    public enum MultiBomInvoiceMode
    {
        Components,
        Component = Components,
        ReplaceWithAssembledKit
    }
}
