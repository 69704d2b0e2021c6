/*
 * Code-behind for a view that shows and edits a product with its catalogs. It has two
 * constructors: one builds its own edit view model from a product id, and the other leaves the
 * DataContext to be inherited from the parent element.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Color = System.Windows.Media.Color;
using Control = System.Windows.Controls.Control;
using ERP.Database;
using ERP.Core.ViewModels.Products;
using FluentValidation;
using MongoDB.Driver;
using MongoDB.Bson;
using System.Windows.Media.Effects;
using Humanizer;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// UserControl to See the details and Edit a product
    /// </summary>
    public partial class CatalogsProductEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is created here, so bindings depend on the DataContext the parent
        /// supplies.
        /// </summary>
        public CatalogsProductEdit()
        {
            InitializeComponent();
        }
        public CatalogsProductEdit(int productId)
        {
            // The product id is the only input; loading the product is left to the view model.
            DataContext = new CatalogsProductEditViewModel(productId);
            InitializeComponent();
        }
    }
}
