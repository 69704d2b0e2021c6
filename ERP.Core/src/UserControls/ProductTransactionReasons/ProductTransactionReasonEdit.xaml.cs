/*
 * Edit form for one product transaction reason, chosen by its id. The edit view model receives the
 * editable list's view model with that id and serves as the data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductLines;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionReasons
{
    /// <summary>
    /// Interaction logic for ProductTransactionReasonEdit.xaml
    /// </summary>
    public partial class ProductTransactionReasonEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is created here, so the data context must come from the parent or be set
        /// afterwards.
        /// </summary>
        public ProductTransactionReasonEdit()
        {
            InitializeComponent();
        }
        public ProductTransactionReasonEdit(ProductTransactionReasonsEditableListViewModel editableListViewModel, int ProductTransactionReasonId)
        {
            DataContext = new ProductTransactionReasonEditViewModel(editableListViewModel, ProductTransactionReasonId);
            InitializeComponent();
        }
    }
}
