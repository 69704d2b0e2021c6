/*
 * Code-behind for a WPF control that edits one existing item. The item is found by its integer id
 * and tied to the list view model passed in.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperAdditionalCostEditViewModel;

namespace ERP.Core.UserControls.PaperAdditionalCosts
{
    public partial class PaperAdditionalCostEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset, so any bindings resolve against an inherited context.
        /// </summary>
        public PaperAdditionalCostEdit()
        {
            InitializeComponent();
        }

        public PaperAdditionalCostEdit(ViewModels.PaperAdditionalCostsEditableListViewModel editableListViewModel, int paperAdditionalCostId)
        {
            // The edit view model gets the id, not a model object, so it must find the item's data
            // from that id itself.
            DataContext = new BaseViewModel(editableListViewModel, paperAdditionalCostId);
            InitializeComponent();
        }

        #endregion
    }
}
