/*
 * Code-behind whose only constructor takes pallet ids and hands them to a new
 * PaperRollDowngradeProductTransactionViewModel, set as DataContext before InitializeComponent.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.ViewModels.PaperRollDowngrade;

namespace ERP.Core.UserControls.PaperRollDowngrade
{
    /// <summary>
    /// Lógica de interacción para PaperRollDowngradeProductTransaction.xaml
    /// </summary>
    public partial class PaperRollDowngradeProductTransaction : UserControl
    {
        public PaperRollDowngradeProductTransaction(List<int> palletIds)
        {
            DataContext = new PaperRollDowngradeProductTransactionViewModel(palletIds);

            InitializeComponent();
        }
    }
}
