/*
 * Code-behind for the order-row editor, whose constructor passes the list view model, row id,
 * order model, customer-risk refresh callback and view flag to a SheetsOrderRowEditViewModel and
 * sets it as DataContext before loading the XAML.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetsOrderRows;

namespace ERP.Core.UserControls.DynaSheetsOrderRows
{
    /// <summary>
    ///     Logica di interazione per SheetsOrderRowEdit.xaml
    /// </summary>
    public partial class SheetsOrderRowEdit : UserControl
    {
        #region Constructor
        public SheetsOrderRowEdit(SheetsOrderRowsInnerEditableListViewModel editableListViewModel, int sheetsOrderRowId, Models.DynaSheetsOrderModel sheetsOrderModel,
            System.Action _refreshCustomerRisk, bool isView = false)
        {
            // The DataContext is set before InitializeComponent, so bindings see the view model as
            // soon as the XAML loads.
            DataContext = new SheetsOrderRowEditViewModel(editableListViewModel, sheetsOrderRowId, sheetsOrderModel, _refreshCustomerRisk, isView);
            InitializeComponent();
        }
        /// <summary>
        /// Pressing Return empties the text of the sending box; other keys leave it unchanged.
        /// </summary>
        private void ScoreValue_KeyDown(object sender, KeyEventArgs e)
        {
            //Cancello il campo
            if (e.Key == Key.Return)
            {
                (sender as TextBox).Text = string.Empty;
            }
        }
        #endregion
    }
}
