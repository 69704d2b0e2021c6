/*
 * Code-behind for a view that adds a product together with its catalogs. One constructor wires an
 * add view model to the products list view model and a starting model; the parameterless one
 * relies on an inherited DataContext.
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
    /// UserControl to add a product
    /// </summary>
    public partial class ProductWithCatalogsAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no DataContext set, the XAML binds to whatever the parent element provides.
        /// </summary>
        public ProductWithCatalogsAdd()
        {
            InitializeComponent();
        }
        public ProductWithCatalogsAdd(ProductsEditableListViewModel editableListViewModel, ProductModel model)
        {
            // The arguments are passed by name, so their order here does not need to match the
            // view model's parameter order.
            DataContext = new ProductAddViewModel(editableListViewModel: editableListViewModel, entityModel: model);
            InitializeComponent();
        }
    }
}
