namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Marks the lists over database views, which the screen frame always shows in the views'
    /// list frame, whatever their functionality.
    /// </summary>
    public interface IViewListViewModel
    {
    }
}
