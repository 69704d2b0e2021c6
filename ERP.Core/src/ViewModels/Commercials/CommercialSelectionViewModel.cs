/*
 * Fills a selection list of non-deleted commercials, narrowed by the session user type, and wraps
 * each in an item whose selection change calls back to the list.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using ERP.Domain.Components;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Commercials
{
    public class CommercialSelectionViewModel : BaseSelectionViewModel<CommercialSelectionItem>
    {
        public CommercialSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // The result picks the filter: null shows no commercial, a Commercial user sees only
            // the record with their own Id, and any other type sees all.
            BaseEntity userType = SessionHandler.GetUserType();

            var commercialFilterExpression = (System.Linq.Expressions.Expression<System.Func<Commercial, bool>>)(x => true); // Expression that always returns true

            if (userType == null)
                commercialFilterExpression = (x => false); // Expression that always returns false
            else if (userType is Commercial customCommercial)
                commercialFilterExpression = (x => x.Id == customCommercial.Id);

            // Deleted records are dropped before the user filter, and ToList runs the query once
            // before any item is added.
            var commercialItems = DbContext.Commercials.Where(x => !x.IsDeleted).Where(commercialFilterExpression).ToList();

            foreach (var commercialItem in commercialItems)
                Items.Add(new CommercialSelectionItem(commercialItem, UpdateAction));
        }
    }

    public class CommercialSelectionItem : BaseSelectionItem
    {
        public Commercial Commercial { get; set; }

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The callback runs after the new value is stored and before the change
                // notification, so it sees the updated state.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }
        private bool _isSelected;

        public System.Action UpdateAction { get; set; }

        public override string DisplayMemberPath
        {
            // For code C01 and description North this shows "C01 - North".
            get { return Commercial.Code + " - " + Commercial.Description; }
        }

        public CommercialSelectionItem(Commercial commercial, System.Action updateAction)
        {
            Id = commercial.Id;
            Commercial = commercial;

            UpdateAction = updateAction;
        }
    }
}
