/*
 * Code-behind for a products grid whose view model is always supplied by the caller; either of two
 * view model types can back the same XAML.
 */
using Humanizer;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.ViewModels.ProductsView;
using ProductsViewListViewModel = ERP.Core.ViewModels.ProductsView.ProductsViewListViewModel;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// UserControl to  See Products grid
    /// </summary>
    public partial class ProductsEditableListSelectableActions : UserControl
    {
        /// <summary>
        /// The caller's view model becomes the DataContext directly, so the caller and this control
        /// work on the same instance.
        /// </summary>
        public ProductsEditableListSelectableActions(ProductsEditableListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
        /// <summary>
        /// The same markup is reused for this view model type; bindings that name properties
        /// missing from it will not resolve.
        /// </summary>
        public ProductsEditableListSelectableActions(ProductsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
