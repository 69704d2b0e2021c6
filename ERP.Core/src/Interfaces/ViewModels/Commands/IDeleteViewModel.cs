using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IDeleteViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IDeleteViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets the DeleteCommand.
        /// </summary>
        DelegateCommand DeleteCommand { get; }

        /// <summary>
        /// The CanDelete.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanDelete();

        /// <summary>
        /// The Delete.
        /// </summary>
        void Delete();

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
        /// Gets or sets the SourceEditableListViewModel.
        /// </summary>
        IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        EntityModel Model { get; set; }
    }
}
