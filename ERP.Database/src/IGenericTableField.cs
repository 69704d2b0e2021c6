namespace ERP.Database
{
    /// <summary>
    /// A column of a table catalogue as the grids build their columns from it: its SQL type, the
    /// kind of value it holds, and the table and navigation it refers to when it is a foreign key.
    /// </summary>
    public interface IGenericTableField<out T> : ITableField where T : IGenericTable<ITableField>
    {
        string Type { get; }
        string EntityType { get; }
        bool IsForeignKey { get; }
        bool IsVirtualized { get; }
        string NavigationPropertyValue { get; }
        string NameResourceKey { get; }
        T ForeignKeyTable { get; }
    }
}
