namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A row of a search view.
    /// </summary>
    public interface IDynaSearchItem
    {
        int Id { get; set; }
        bool IsSelected { get; set; }
    }
}
