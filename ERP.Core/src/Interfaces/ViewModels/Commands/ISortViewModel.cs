using ERP.Domain.Components.Sorter;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="ISortViewModel{Entity}" />.
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public interface ISortViewModel<Entity> where Entity : class
    {
        /// <summary>
        /// Gets the SortCommand.
        /// </summary>
        DelegateCommand SortCommand { get; }

        /// <summary>
        /// The CanSort.
        /// </summary>
        /// <param name="sortableField">The sortableField<see cref="SortableField{Entity}"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanSort(SortableField<Entity> sortableField);

        /// <summary>
        /// The Sort.
        /// </summary>
        /// <param name="sortableField">The sortableField<see cref="SortableField{Entity}"/>.</param>
        void Sort(SortableField<Entity> sortableField);
    }
}
