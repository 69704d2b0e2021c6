/*
 * Builds a wastes view model from the source transformation rows list view model and the database
 * context. It is made the DataContext before InitializeComponent, so it is in place when the
 * markup loads.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    public partial class DynaTransformationProductTransactionWastes : DynaUserControl
    {
        public DynaTransformationProductTransactionWastes(
            DynaTransformationProductTransactionRowsInnerEditableListViewModel sourceInnerEditableListViewModel,
            ErpDatabaseContainer dbContext)
        {
            DataContext = new DynaTransformationProductTransactionWastesViewModel(
                sourceInnerEditableListViewModel,
                dbContext);



            InitializeComponent();
        }
    }
}
