/*
 * Lists every region not flagged as deleted as a selectable row. Each row reports selection
 * changes through the view model's UpdateAction.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class RegionSelectionViewModel : BaseSelectionViewModel<RegionSelectionItem>
    {
        public RegionSelectionViewModel(String title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // ToList runs the soft-delete filter and loads all matching regions before the items
            // are built.
            var regions = DbContext.Regions.Where(x => (!x.IsDeleted)).ToList();

            foreach (var region in regions)
            {
                Items.Add(new RegionSelectionItem(region, UpdateAction));
            }
        }

    }

    public class RegionSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        public Region Region { get; set; }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // The callback runs after the field is set, so it reads the new selection.
                UpdateAction();
                NotifyPropertyChanged();
            }
        }

        public Action UpdateAction { get; set; }

        /// <summary>
        /// A null Name shows as an empty string rather than null.
        /// </summary>
        public override string DisplayMemberPath => (Region.Name ?? "");

        public RegionSelectionItem(Region region, Action updateAction)
        {
            Id = region.Id;
            Region = region;
            UpdateAction = updateAction;
        }
    }
}
