/*
 * Backs a WPF control for editing a product status by id, through an edit view model linked to the
 * owning list view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductStatus
{
    /// <summary>
    /// Logica di interazione per ProductStatusEdit.xaml
    /// </summary>
    public partial class ProductStatusEdit : UserControl, DynaUserControl
    {
        public ProductStatusEdit()
        {
            InitializeComponent();
        }

        public ProductStatusEdit(ProductStatusEditableListViewModel editableListViewModel, int productStatusId)
        {
            // Here the markup is loaded first and DataContext set afterwards, replacing any
            // DataContext the markup gave the control itself.
            InitializeComponent();

            DataContext = new ProductStatusEditViewModel(editableListViewModel, productStatusId);
        }
    }
}
