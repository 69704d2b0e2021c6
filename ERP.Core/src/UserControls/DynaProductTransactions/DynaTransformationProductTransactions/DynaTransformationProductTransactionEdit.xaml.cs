/*
 * Code-behind for editing one transformation product transaction. It binds a view model built from
 * the owning editable list, the transaction id and the optional user product groups. The
 * parameterless constructor sets no data context, so bindings use whatever the control inherits
 * from its parent.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions
{
    public partial class DynaTransformationProductTransactionEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No view model is created here, so DataContext falls back to WPF inheritance from the
        /// parent element.
        /// </summary>
        public DynaTransformationProductTransactionEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The userProductGroups value, including the default null, is passed to the view model
        /// unchanged.
        /// </summary>
        public DynaTransformationProductTransactionEdit(IEditableListViewModel<DynaTransformationProductTransactionModel, ProductTransaction> editableListViewModel, int productTransactionId, List<int> userProductGroups = null)
        {
            DataContext = new DynaTransformationProductTransactionEditViewModel(editableListViewModel, productTransactionId, userProductGroups);

            InitializeComponent();
        }
    }
}
