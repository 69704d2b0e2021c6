/*
 * Lists every cost center not marked deleted, ordered by code, as selectable items for a selection
 * view. The constructor hands off to the base class's BuildItemsWrapper to fill the list. Each
 * item holds its CostCenter and a shared UpdateAction callback, and it calls that callback
 * whenever its IsSelected value is set, so the owner can react to the current selection.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CostCenters
{
    public class CostCenterSelectionViewModel : BaseSelectionViewModel<CostCenterSelectionItem>
    {
        public CostCenterSelectionViewModel(string title) : base(title)
        {
            // Initialize Data
            BuildItemsWrapper();
        }

        /// <summary>
        /// Runs the query synchronously with ToList and then appends one item per cost center to
        /// Items, passing the same UpdateAction to each.
        /// </summary>
        public override async Task BuildItems()
        {
            // Query
            List<CostCenter> query = DbContext.CostCenters.Where(x => !x.IsDeleted).OrderBy(x => x.Code).ToList();

            // Add items
            foreach (var requirement in query)
                Items.Add(new CostCenterSelectionItem(requirement, UpdateAction));
        }
    }

    public class CostCenterSelectionItem : BaseSelectionItem
    {
        #region Properties

        private bool _isSelected;

        public CostCenter CostCenter { get; set; }

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The new value is stored before UpdateAction runs, so the callback sees the
                // updated state. The callback runs on every set, even when the value is unchanged.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        public Action UpdateAction { get; set; }

        /// <summary>
        /// For Code "CC01" and Description "Admin" this shows "CC01 - Admin"; without a CostCenter
        /// it shows an empty string.
        /// </summary>
        public override string DisplayMemberPath => CostCenter != null ? CostCenter.Code + " - " + CostCenter.Description : string.Empty;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// costCenter is dereferenced for its Id, so passing null throws.
        /// </summary>
        public CostCenterSelectionItem(CostCenter costCenter, Action updateAction) 
        {
            Id = costCenter.Id;
            CostCenter = costCenter;
            UpdateAction = updateAction;
        }

        #endregion Constructor
    }
}
