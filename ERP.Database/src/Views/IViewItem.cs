namespace ERP.Database.Views
{
    /// <summary>
    /// A row of a database view.
    /// </summary>
    public interface IViewItem
    {
        int Id { get; set; }
        bool IsSelected { get; set; }
    }
}
