using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IEditViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IEditViewModel<EntityModel, Entity> :
        IDeleteViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        DelegateCommand CancelCommand { get; }

        /// <summary>
        /// The CanCancel.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanCancel();

        /// <summary>
        /// The Cancel.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Gets the DuplicateCommand.
        /// </summary>
        DelegateCommand DuplicateCommand { get; }

        /// <summary>
        /// The CanDuplicate.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanDuplicate();

        /// <summary>
        /// The Duplicate.
        /// </summary>
        /// <param name="model">The model<see cref="EntityModel"/>.</param>
        void Duplicate(EntityModel model);

        /// <summary>
        /// Gets or sets the SourceEditableListViewModel.
        /// </summary>
        IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        EntityModel Model { get; set; }
    }
}
