/*
 * Code-behind for a user control that only loads its XAML markup and sets no data context itself.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class CorrugatedSheetDistribution : UserControl
    {
        public CorrugatedSheetDistribution()
        {
            InitializeComponent();
        }
    }
}
