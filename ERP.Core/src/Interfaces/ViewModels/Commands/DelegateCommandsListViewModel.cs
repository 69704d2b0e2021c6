namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="DelegateCommandsListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface DelegateCommandsListViewModel<EntityModel, Entity> where EntityModel : class where Entity : class
    {
        /// <summary>
        /// Gets the AddCommand.
        /// </summary>
        DelegateCommand AddCommand { get; }

        /// <summary>
        /// The CanAdd.
        /// </summary>
        /// <param name="param">The param<see cref="object"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanAdd(object param);

        /// <summary>
        /// The Add.
        /// </summary>
        /// <param name="param">The param<see cref="object"/>.</param>
        void Add(object param);

        /// <summary>
        /// Gets the EditCommand.
        /// </summary>
        DelegateCommand EditCommand { get; }

        /// <summary>
        /// The CanEdit.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanEdit(EntityModel model);

        /// <summary>
        /// The Edit.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        void Edit(EntityModel model);

        /// <summary>
        /// Gets the DeleteCommand.
        /// </summary>
        DelegateCommand DeleteCommand { get; }

        /// <summary>
        /// The CanDelete.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanDelete(EntityModel model);

        /// <summary>
        /// The Delete.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        void Delete(EntityModel model);

        /// <summary>
        /// Gets the DuplicateCommand.
        /// </summary>
        DelegateCommand DuplicateCommand { get; }

        /// <summary>
        /// The CanDuplicate.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanDuplicate(EntityModel model);

        /// <summary>
        /// The Duplicate.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        void Duplicate(EntityModel model);
    }
}
