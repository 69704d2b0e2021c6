namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="IGridViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IGridViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        int Height { get; set; }
    }
}
