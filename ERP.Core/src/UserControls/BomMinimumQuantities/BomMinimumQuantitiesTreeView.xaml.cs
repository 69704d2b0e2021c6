/*
 * Code-behind for a tree view control that creates its own BomMinimumQuantitiesTreeViewViewModel
 * as DataContext before loading its XAML layout.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.BomMinimumQuantities;

namespace ERP.Core.UserControls.BomMinimumQuantities
{
    public partial class BomMinimumQuantitiesTreeView : UserControl
    {
        public BomMinimumQuantitiesTreeView()
        {
            DataContext = new BomMinimumQuantitiesTreeViewViewModel();
            InitializeComponent();
        }
    }
}
