/*
 * Add form for a product transaction reason. The view model built here receives the editable
 * list's view model and the model being added, and it becomes the data context for the markup.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionReasons
{
    /// <summary>
    /// Interaction logic for ProductTransactionReasonAdd.xaml
    /// </summary>
    public partial class ProductTransactionReasonAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor leaves DataContext unset, so bindings resolve only against a data
        /// context that is inherited or assigned later.
        /// </summary>
        public ProductTransactionReasonAdd()
        {
            InitializeComponent();
        }
        public ProductTransactionReasonAdd(ProductTransactionReasonsEditableListViewModel editableListViewModel,ProductTransactionReasonModel model)
        {
            DataContext = new ViewModels.ProductTransactionReasons.ProductTransactionReasonAddViewModel(editableListViewModel,model);
            InitializeComponent();
        }
    }
}
