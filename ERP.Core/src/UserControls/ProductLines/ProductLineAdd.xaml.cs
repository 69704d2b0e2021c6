/*
 * Code-behind for adding a product line. The two-argument constructor passes the editable list's
 * view model and the new ProductLineModel to a ProductLineAddViewModel, which becomes DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductLines;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductLines
{
    /// <summary>
    /// Interaction logic for ProductLineAdd.xaml
    /// </summary>
    public partial class ProductLineAdd : DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, so DataContext is inherited from the parent element unless set
        /// elsewhere.
        /// </summary>
        public ProductLineAdd()
        {
            InitializeComponent();
        }
        
        public ProductLineAdd(ProductLinesEditableListViewModel editableListViewModel, ProductLineModel model)
        {
            DataContext = new ProductLineAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
