/*
 * Code-behind that gives the XAML a view model built from the pallet rows passed in by the caller,
 * then builds the visual content.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per InboundProductTransactionRowPrePalletSelection.xaml
    /// </summary>
    public partial class InboundProductTransactionRowPrePalletSelection : UserControl
    {
        public InboundProductTransactionRowPrePalletSelection(List<ProductTransactionRowPallet> existentProductTransactionRowPallets)
        {
            // The DataContext is set before InitializeComponent, so the XAML's bindings find the
            // view model as soon as they are created instead of starting with no source.
            this.DataContext = new InboundProductTransactionRowPrePalletSelectionViewModel(existentProductTransactionRowPallets);

            this.InitializeComponent();
        }
    }
}
