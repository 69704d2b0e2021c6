using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using System.Threading.Tasks;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IFilterViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IFilterViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        /// <summary>
        /// Gets the FilterCommand.
        /// </summary>
        DelegateCommand FilterCommand { get; }

        /// <summary>
        /// The CanFilter.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanFilter();

        /// <summary>
        /// The Filter.
        /// </summary>
        void Filter();

        /// <summary>
        /// The FilterAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        Task FilterAsync();

        /// <summary>
        /// Gets or sets the FilterViewModel.
        /// </summary>
        BaseFilterViewModel<EntityModel, Entity> FilterViewModel { get; set; }
    }
}
