namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IViewListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IViewListViewModel<EntityModel, Entity> where EntityModel : class where Entity : class
    {
        /// <summary>
        /// Gets the ViewCommand.
        /// </summary>
        DelegateCommand ViewCommand { get; }

        /// <summary>
        /// The CanView.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanView(EntityModel model);

        /// <summary>
        /// The View.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        void View(EntityModel model);
    }
}
