/*
 * Hosts the add form for a product status; the two-argument constructor sets a
 * ProductStatusAddViewModel as DataContext before InitializeComponent, so XAML bindings find it as
 * they are created.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductStatus
{
    public partial class ProductStatusAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use an inherited or externally assigned one.
        /// </summary>
        public ProductStatusAdd()
        {
            this.InitializeComponent();
        }
        public ProductStatusAdd(ProductStatusEditableListViewModel editableListViewModel, ProductStatusModel model)
        {
            this.DataContext = new ProductStatusAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
