namespace ERP.Database
{
    /// <summary>
    /// A column described in a table catalogue (Tables/TableFields, or the authentication one).
    /// </summary>
    public interface ITableField
    {
        string Name { get; set; }
        bool IsPrimaryKey { get; }
        bool isDisplayValue { get; }
    }
}
