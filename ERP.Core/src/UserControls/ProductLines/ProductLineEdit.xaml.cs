/*
 * Code-behind for editing one product line. The two-argument constructor builds a
 * ProductLineEditViewModel from the editable list's view model and the product line id, and sets
 * it as DataContext before the XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductLines;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductLines
{
    /// <summary>
    /// Interaction logic for ProductLineEdit.xaml
    /// </summary>
    public partial class ProductLineEdit : UserControl
    {
        public ProductLineEdit()
        {
            InitializeComponent();
        }

        public ProductLineEdit(ProductLinesEditableListViewModel editableListViewModel, int productLineId)
        {
            DataContext = new ProductLineEditViewModel(editableListViewModel, productLineId);

            InitializeComponent();
        }
    }
}
