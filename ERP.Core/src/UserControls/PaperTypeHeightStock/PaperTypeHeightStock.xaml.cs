/*
 * Code-behind for a paper type height stock view that receives a list of main items and shows them
 * through its view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperTypeHeightStock;

namespace ERP.Core.UserControls.PaperTypeHeightStock
{
    /// <summary>
    /// Interaction logic for PaperTypeHeightStock.xaml
    /// </summary>
    public partial class PaperTypeHeightStock : UserControl, DynaUserControl
    {
        public PaperTypeHeightStock(List<PaperTypeHeightStockMainItem> items)
        {
            // The item list is handed to PaperTypeHeightStockViewModel, which is assigned as
            // DataContext before the XAML loads so bindings start on it.
            var i = new PaperTypeHeightStockViewModel(items);
            this.DataContext = i;
            InitializeComponent();
        }
    }
}
