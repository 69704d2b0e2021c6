/*
 * Lists the business units not marked as deleted as selectable items for a titled selection view,
 * and defines the item type that wraps each unit. Every item receives the view model's
 * UpdateAction and calls it whenever its selection changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;

namespace ERP.Core.ViewModels.BusinessUnits
{
    public class BusinessUnitSelectionViewModel : BaseSelectionViewModel<BusinessUnitSelectionItem>
    {
        public BusinessUnitSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        // Esta funció es diferent de la classe pare ja que s'ha d'ignorar els items borrats.
        public async override Task BuildItems()
        {
            // Deleted units are excluded in the query itself, so they never become items.
            List<BusinessUnit> businessUnits = DbContext.BusinessUnits.Where(x => !x.IsDeleted).ToList();

            foreach (BusinessUnit businessUnit in businessUnits)
            {
                Items.Add(new BusinessUnitSelectionItem(businessUnit, UpdateAction));
            }

        }
    }
    public class BusinessUnitSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;

        #region Properties

        public BusinessUnit BusinessUnit { get; set; }

        public override bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                // The field is set before UpdateAction runs, so the callback already sees the new
                // value. The property-changed notification is raised after it.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");

            }
        }
        public System.Action UpdateAction { get; set; }

        /// <summary>
        /// For Code "BU1" and Description "North", the shown text is "BU1 - North".
        /// </summary>
        public override string DisplayMemberPath => BusinessUnit.Code + " - " + BusinessUnit.Description;

        #endregion

        public BusinessUnitSelectionItem(BusinessUnit businessUnit, System.Action updateAction) : base()
        {
            Id = businessUnit.Id;
            BusinessUnit = businessUnit;
            UpdateAction = updateAction;
        }
    }
}
