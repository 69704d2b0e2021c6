/*
 * Code-behind for editing a return reason. Given the editable list view model and an id, it binds
 * a ReturnReasonEditViewModel built from both before the view is built; without them it only
 * builds the view.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductLines;

#endregion

namespace ERP.Core.UserControls.ReturnReasons
{
    public partial class ReturnReasonEdit : UserControl, DynaUserControl
    {
        #region Constructors

        public ReturnReasonEdit()
        {
            InitializeComponent();
        }

        public ReturnReasonEdit(ReturnReasonsEditableListViewModel editableListViewModel, int returnReasonId)
        {
            DataContext = new ReturnReasonEditViewModel(editableListViewModel, returnReasonId);
            InitializeComponent();
        }

        #endregion
    }
}
