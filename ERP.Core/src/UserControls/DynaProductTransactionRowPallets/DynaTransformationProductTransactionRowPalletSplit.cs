/*
 * Code-behind for a pallet split control that builds its own view model from the parent pallet
 * list's view model and the database context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Core.UserControls;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRowPallets;

public partial class DynaTransformationProductTransactionRowPalletSplit : UserControl, DynaUserControl
{
    public DynaTransformationProductTransactionRowPalletSplit(DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel transformationProductTransactionRowPalletsInnerEditableListViewModel, ErpDatabaseContainer dbContext)
    {
        // Set before InitializeComponent, so bindings created from the markup resolve against this
        // view model at once.
        DataContext = new DynaTransformationProductTransactionRowPalletSplitViewModel(transformationProductTransactionRowPalletsInnerEditableListViewModel, dbContext);
        InitializeComponent();
    }
}
