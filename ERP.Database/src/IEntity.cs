namespace ERP.Database
{
    /// <summary>
    /// A stored row identified by its key.
    /// </summary>
    public interface IEntity
    {
        int Id { get; set; }
    }
}
