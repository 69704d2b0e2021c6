/*
 * Code-behind for adding a transformation product transaction. It binds a view model built from
 * the owning editable list, the model being added and an optional database context. The
 * parameterless constructor leaves DataContext to WPF inheritance.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions
{
    public partial class DynaTransformationProductTransactionAdd : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dbContext value defaults to null and is forwarded as is. Any handling of a missing
        /// context belongs to the view model.
        /// </summary>
        public DynaTransformationProductTransactionAdd(IEditableListViewModel<DynaTransformationProductTransactionModel, ProductTransaction> editableListViewModel, DynaTransformationProductTransactionModel model, ErpDatabaseContainer dbContext = null)
        {
            DataContext = new DynaTransformationProductTransactionAddViewModel(editableListViewModel, model, dbContext);

            InitializeComponent();
        }
    }
}
