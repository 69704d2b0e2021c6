/*
 * Lists every customer statistical group not flagged as deleted as a selectable row and reports
 * selection changes back to the owning view model. The constructor calls BuildItemsWrapper;
 * BuildItems queries the DbContext and wraps each group in a
 * CustomersStatisticalGroupSelectionItem that carries the view model's UpdateAction. Setting
 * IsSelected on any item runs that callback and then raises the change notification.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupSelectionViewModel : BaseSelectionViewModel<CustomersStatisticalGroupSelectionItem>
    {
        public CustomersStatisticalGroupSelectionViewModel(String title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // ToList loads the soft-delete-filtered rows in one go before any item is built.
            var customersStatisticalGroups = DbContext.CustomersStatisticalGroups.Where(x => (!x.IsDeleted)).ToList();

            foreach (var customersStatisticalGroup in customersStatisticalGroups)
            {
                // Every item shares the same UpdateAction, so a change on any row reaches one
                // callback.
                Items.Add(new CustomersStatisticalGroupSelectionItem(customersStatisticalGroup, UpdateAction));
            }
        }

    }

    public class CustomersStatisticalGroupSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        public CustomersStatisticalGroup CustomersStatisticalGroup { get; set; }

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The field is written before UpdateAction runs, so the callback already sees the
                // new state.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged();
            }
        }

        public Action UpdateAction { get; set; }

        /// <summary>
        /// Code "A1" with description "Retail" gives "A1 - Retail".
        /// </summary>
        public override string DisplayMemberPath => (CustomersStatisticalGroup.Code  + " - " + CustomersStatisticalGroup.Description);

        public CustomersStatisticalGroupSelectionItem(CustomersStatisticalGroup customersStatisticalGroup, Action updateAction)
        {
            Id = customersStatisticalGroup.Id;
            CustomersStatisticalGroup = customersStatisticalGroup;
            UpdateAction = updateAction;
        }
    }
}
