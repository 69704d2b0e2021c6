using System.Collections.ObjectModel;
using Lists = ERP.Core.Interfaces.ViewModels.Lists;
namespace ERP.Core.Interfaces.ViewModels.MultipleSelectionLists
{
    /// <summary>
    /// Defines the <see cref="IMultipleSelectionListViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface
        IMultipleSelectionListViewModel<EntityModel, Entity> : Lists::IListViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : class
    {
        /// <summary>
        /// Gets or sets the SelectedModels.
        /// </summary>
        ObservableCollection<EntityModel> SelectedModels { get; set; }
    }
}
