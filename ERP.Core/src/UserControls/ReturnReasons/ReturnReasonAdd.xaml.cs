/*
 * Code-behind for adding a return reason. The parameterless constructor only builds the view. The
 * other one binds a ReturnReasonAddViewModel built from the editable list view model and the
 * model, and does so before InitializeComponent.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ReturnReasons;

#endregion

namespace ERP.Core.UserControls.ReturnReasons
{
    public partial class ReturnReasonAdd : UserControl, DynaUserControl
    {
        #region Constructors

        public ReturnReasonAdd()
        {
            InitializeComponent();
        }

        public ReturnReasonAdd(ReturnReasonsEditableListViewModel editableListViewModel, ReturnReasonModel model)
        {
            // Both arguments go straight to the view model, which keeps the link back to the list.
            DataContext = new ReturnReasonAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
