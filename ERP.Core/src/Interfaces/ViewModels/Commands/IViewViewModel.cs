using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IViewViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IViewViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets the CloseCommand.
        /// </summary>
        DelegateCommand CloseCommand { get; }

        /// <summary>
        /// The CanClose.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanClose();

        /// <summary>
        /// The Close.
        /// </summary>
        void Close();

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
