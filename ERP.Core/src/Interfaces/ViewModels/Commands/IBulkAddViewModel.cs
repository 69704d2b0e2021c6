using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Domain;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IBulkAddViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IBulkAddViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        DelegateCommand SaveCommand { get; }

        /// <summary>
        /// The CanSave.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanSave();

        /// <summary>
        /// The Save.
        /// </summary>
        void Save();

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
        /// Gets or sets the ModelsList.
        /// </summary>
        ObservableCollection<EntityModel> ModelsList { get; set; }
    }
}
