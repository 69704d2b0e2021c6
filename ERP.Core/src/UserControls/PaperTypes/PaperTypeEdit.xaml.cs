/*
 * Code-behind for a WPF control that edits one existing item, chosen by integer id and tied to the
 * list view model given to it.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperTypeEditViewModel;

namespace ERP.Core.UserControls.PaperTypes
{
    public partial class PaperTypeEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public PaperTypeEdit()
        {
            InitializeComponent();
        }

        public PaperTypeEdit(ViewModels.PaperTypesEditableListViewModel editableListViewModel, int paperTypeId)
        {
            // Only the id is passed, so the view model must find the item's data itself.
            DataContext = new BaseViewModel(editableListViewModel, paperTypeId);
            InitializeComponent();
        }

        #endregion
    }
}
