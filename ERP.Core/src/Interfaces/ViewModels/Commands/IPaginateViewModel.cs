using ERP.Domain.Components.Paginator;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IPaginateViewModel{Entity}" />.
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public interface IPaginateViewModel<Entity> where Entity : class
    {
        /// <summary>
        /// Gets the ChangePageCommand.
        /// </summary>
        DelegateCommand ChangePageCommand { get; }

        /// <summary>
        /// The CanChangePage.
        /// </summary>
        /// <param name="page">The page<see cref="Page"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanChangePage(Page page);

        /// <summary>
        /// The ChangePage.
        /// </summary>
        /// <param name="page">The page<see cref="Page"/>.</param>
        void ChangePage(Page page);
    }
}
