/*
 * Each item gets the view model's UpdateAction at construction, so selecting or unselecting an
 * item calls back into the owning list before the item raises its own change notification. The
 * constructor fills Items immediately through BuildItemsWrapper, which means the list is populated
 * as soon as the view model exists.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Selection list of the transport areas that are not deleted, sorted by description.
    /// </summary>
    public class TransportAreaSelectionViewModel : BaseSelectionViewModel<TransportAreaSelectionItem>
    {
        public TransportAreaSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // ToList runs the query first, so the ordering by description is done in memory on the
            // loaded entities rather than in the database.
            var transportAreas = DbContext.TransportAreas.Where(x => !x.IsDeleted).ToList();

            foreach (var item in transportAreas.OrderBy(x => x.Description))
            {
                Items.Add(new TransportAreaSelectionItem(item, UpdateAction));
            }
        }
    }

    public class TransportAreaSelectionItem : BaseSelectionItem
    {
        bool _isSelected;

        public TransportArea TransportArea { get; set; }

        /// <summary>
        /// The callback runs before the notification, so anything it does sees the new value
        /// already stored.
        /// </summary>
        public override bool IsSelected { get => _isSelected; set { _isSelected = value; UpdateAction(); NotifyPropertyChanged(nameof(IsSelected)); } }

        public System.Action UpdateAction { get; set; }

        /// <summary>
        /// A transport area with no description is shown as an empty entry instead of null.
        /// </summary>
        public override string DisplayMemberPath => TransportArea.Description ?? "";

        public TransportAreaSelectionItem(TransportArea transportArea, System.Action updateAction)
        {
            // The base Id mirrors the entity's id so generic selection code can identify the item
            // without knowing the entity type.
            Id = transportArea.Id;
            TransportArea = transportArea;
            UpdateAction = updateAction;
        }
    }
}
