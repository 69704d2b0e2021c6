namespace ERP.Core.Interfaces.ViewModels.Lists
{
    /// <summary>
    /// Defines the <see cref="ISelectionListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface ISelectionListViewModel<EntityModel, Entity> :
        IListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {

        /// <summary>
        /// Gets or sets the SelectedModel.
        /// </summary>
        EntityModel SelectedModel { get; set; }
    }
}
