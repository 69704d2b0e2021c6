namespace ERP.Domain.Interfaces
{
    /// <summary>
    /// Marks the parsers between the database entities and the partner's object models.
    /// </summary>
    public interface IMelsaNexParser
    {
    }
}
