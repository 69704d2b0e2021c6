/*
 * Form for adding a product sheet detail, backed by a view model that wraps the shared products
 * list and the given product model; its handlers pass score edits to that view model's inner
 * score-type list.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductSheetDetailProductAdd : UserControl
    {
        public ProductSheetDetailProductAdd()
        {
            InitializeComponent();
        }

        public ProductSheetDetailProductAdd(ProductsEditableListViewModel editableListViewModel, ProductModel model)
        {
            // Set before InitializeComponent so the XAML bindings resolve against it; both
            // handlers below rely on this context being this view model type.
            DataContext = new ProductSheetDetailProductAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void UpdateVerticalScoreSum(object sender, KeyboardFocusChangedEventArgs e)
        {
            (DataContext as ProductSheetDetailProductAddViewModel).ProductSheetDetailScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
        }

        private void AddScore(object sender, KeyEventArgs e)
        {
            // Only the Return key adds an empty score row.
            if (e.Key == Key.Return)
                (DataContext as ProductSheetDetailProductAddViewModel).ProductSheetDetailScoreTypesInnerEditableListViewModel.Add(null);
        }
    }
} 
