/*
 * Code-behind for a control that edits a transformation row. Unlike the add control, it takes a
 * row id instead of a model, and its view model receives the owning list view model and that id.
 * The parameterless constructor only builds the XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaTransformationProductTransactionRowEdit.xaml
    /// </summary>
    public partial class DynaTransformationProductTransactionRowEdit : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionRowEdit()
        {
            this.InitializeComponent();
        }

        public DynaTransformationProductTransactionRowEdit(BaseInnerEditableListViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel,
            int transformationProductTransactionRowId)
        {
            // The id is passed straight through without a check here, so its validity depends on
            // the view model and on the caller.
            this.DataContext = new DynaTransformationProductTransactionRowEditViewModel(innerEditableListViewModel, transformationProductTransactionRowId);

            this.InitializeComponent();
        }
    }
}
