/*
 * Supplies a three-choice selection list whose entries are created in BuildItems. Each entry holds
 * an integer Id, a display text taken from resources and the view model's UpdateAction callback.
 * Setting IsSelected on an entry stores the flag, runs that callback and then raises the change
 * notification, so the view model is called back on every selection change.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.ComboBoxItems;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.UtilityDynaReport.ToolFInder.Selections
{
    public class ToolDetailHasExtractorsSelectionViewModel : BaseSelectionViewModel<HasExtractorSelectionItem>
    {
        public ToolDetailHasExtractorsSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        public async override Task BuildItems()
        {
            // Ids 0, 1 and 2 pair with the undefined, no and yes labels, and the number is kept in
            // Id even though the constructor parameter is named boolValue.
            Items.Add(new HasExtractorSelectionItem(0, Resources.ComboBoxes_PaymentMethodsPrintedBankInformations_Items_Undefined, UpdateAction));
            Items.Add(new HasExtractorSelectionItem(1, Resources.Default_Actions_No_Button_Text, UpdateAction));
            Items.Add(new HasExtractorSelectionItem(2, Resources.Default_Actions_Yes_Button_Text, UpdateAction));
        }
    }

    public class HasExtractorSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;
        public string DisplayValue { get; set; }
        public override bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this._isSelected = value;
                // UpdateAction runs on every set, even when the value does not change, and it runs
                // before listeners are notified. It must therefore be non-null by the time
                // IsSelected is first assigned.
                this.UpdateAction();
                this.NotifyPropertyChanged("IsSelected");
            }
        }
        public System.Action UpdateAction { get; set; }
        public override string DisplayMemberPath { get { return DisplayValue; } }

        public HasExtractorSelectionItem(int boolValue, string displayValue, System.Action updateAction)
        {
            Id = boolValue;
            DisplayValue = displayValue;
            UpdateAction = updateAction;
        }
    }
}
