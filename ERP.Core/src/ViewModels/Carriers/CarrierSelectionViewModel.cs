/*
 * Lists the carriers that are not deleted, sorted by description, as selectable items. The
 * constructor fills the list through BuildItemsWrapper. BuildItems wraps each carrier in a
 * CarrierSelectionItem together with the view model's UpdateAction, so every selection toggle
 * calls back into the owning list.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Carriers
{
    public class CarrierSelectionViewModel : BaseSelectionViewModel<CarrierSelectionItem>
    {
        public CarrierSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        /// <summary>
        /// Deleted carriers are filtered out in the database query. The sort by Description then
        /// runs in memory on the loaded list, and the results are appended to Items.
        /// </summary>
        public override async Task BuildItems()
        {
            var carriers = DbContext.Carriers.Where(x => !x.IsDeleted).ToList();

            foreach (var item in carriers.OrderBy(x => x.Description))
            {
                Items.Add(new CarrierSelectionItem(item, UpdateAction));
            }

        }
    }

    public class CarrierSelectionItem : BaseSelectionItem
    {
        public Carrier Carrier { get; set; }
        /// <summary>
        /// The flag is stored before UpdateAction runs, so the callback already sees the new value.
        /// The change notification comes after the callback.
        /// </summary>
        public override bool IsSelected { get => _isSelected; set { _isSelected = value; UpdateAction(); NotifyPropertyChanged(nameof(IsSelected)); } }
        public System.Action UpdateAction { get; set; }
        /// <summary>
        /// A null description is shown as an empty string.
        /// </summary>
        public override string DisplayMemberPath => Carrier.Description ?? "";

        bool _isSelected;
        public CarrierSelectionItem(Carrier carrier, System.Action updateAction)
        {
            Id = carrier.Id;
            Carrier = carrier;
            UpdateAction = updateAction;
        }
    }

}
