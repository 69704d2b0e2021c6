namespace ERP.Core.Interfaces
{
    /// <summary>
    /// Marks a search list's view model: a DynaSearch box bound to it runs its FilterCommand on
    /// Ctrl+R.
    /// </summary>
    public interface IDynaSearch
    {
    }
}
