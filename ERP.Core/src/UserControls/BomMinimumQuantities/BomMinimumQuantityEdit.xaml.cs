/*
 * Code-behind for an edit form that passes null and the costCenterId argument to
 * BomMinimumQuantityEditViewModel, then loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.BomMinimumQuantities;
using Humanizer;

namespace ERP.Core.UserControls.BomMinimumQuantities
{
    public partial class BomMinimumQuantityEdit : UserControl
    {
        public BomMinimumQuantityEdit(int costCenterId)
        {
            DataContext = new BomMinimumQuantityEditViewModel(null, costCenterId);
            InitializeComponent();
        }
    }
}
