namespace ERP.Database
{
    /// <summary>
    /// A table described in a table catalogue, with its fields of type F.
    /// </summary>
    public interface IGenericTable<out F> where F : ITableField
    {
        int Id { get; set; }
        string Name { get; set; }
    }
}
