/*
 * Form for editing an existing product sheet detail, loaded by product id through a view model
 * that also holds the shared products list; its handlers pass score edits to the inner score-type
 * list.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductSheetDetailProductEdit : UserControl
    {
        public ProductSheetDetailProductEdit()
        {
            InitializeComponent();
        }

        public ProductSheetDetailProductEdit(ProductsEditableListViewModel editableListViewModel, int productId)
        {
            DataContext = new ProductSheetDetailProductEditViewModel(editableListViewModel, productId);
            InitializeComponent();
        }

        /// <summary>
        /// Recomputes the displayed score sum each time keyboard focus changes.
        /// </summary>
        private void UpdateVerticalScoreSum(object sender, KeyboardFocusChangedEventArgs e)
        {
            (DataContext as ProductSheetDetailProductEditViewModel).ProductSheetDetailScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
        }

        private void AddScore(object sender, KeyEventArgs e)
        {
            // Only Return adds an empty score row; other keys do nothing here.
            if (e.Key == Key.Return)
                (DataContext as ProductSheetDetailProductEditViewModel).ProductSheetDetailScoreTypesInnerEditableListViewModel.Add(null);
        }
    }
} 
