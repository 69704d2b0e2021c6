/*
 * Code-behind with a parameterless constructor that only loads XAML, and one that first sets a
 * ProductionOrderRowsSearchListViewModel, built from a row id and an optional DynaWindow, as
 * DataContext.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRows
{
    public partial class ProductionOrderRowsSearchList : DynaUserControl
    {
        public ProductionOrderRowsSearchList()
        {
            InitializeComponent();
        }

        public ProductionOrderRowsSearchList(int productionOrderRowId,
            DynaWindow dynaWindow = null)
        {
            DataContext = new ProductionOrderRowsSearchListViewModel(productionOrderRowId, dynaWindow);
            InitializeComponent();
        }
    }
}
