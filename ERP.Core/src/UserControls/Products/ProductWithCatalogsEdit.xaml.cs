/*
 * Code-behind for a view that shows and edits a product with its catalogs, linked to the products
 * list view model. The parameterless constructor leaves the DataContext to be inherited from the
 * parent element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using FluentValidation;
using Humanizer;
using MongoDB.Driver;
using Color = System.Windows.Media.Color;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// UserControl to See the details and Edit a product
    /// </summary>
    public partial class ProductWithCatalogsEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Bindings resolve against the parent's DataContext, since none is assigned here.
        /// </summary>
        public ProductWithCatalogsEdit()
        {
            InitializeComponent();
        }
        public ProductWithCatalogsEdit(ProductsEditableListViewModel editableListViewModel, int productId)
        {
            // The edit view model gets the list view model as well as the id, so both are
            // available to the edit screen.
            DataContext = new ProductEditViewModel(editableListViewModel, productId);
            InitializeComponent();
        }
    }
}
