/*
 * Code-behind that binds a new ReturnReasonsEditableListViewModel, created with true, as its
 * DataContext before the view is built.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ReturnReasons
{
    public partial class ReturnReasonsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public ReturnReasonsEditableList()
        {
            DataContext = new ReturnReasonsEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    }
}
