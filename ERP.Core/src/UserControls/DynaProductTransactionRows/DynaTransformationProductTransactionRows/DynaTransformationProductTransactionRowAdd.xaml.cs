/*
 * Code-behind for a control that adds a transformation row. The second constructor wraps the
 * owning list view model and the row model in its own view model. The parameterless one only
 * builds the XAML and leaves the DataContext to inheritance.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows
{
    /// <summary>
    /// Logica di interazione per DynaTransformationProductTransactionRowAdd.xaml
    /// </summary>
    public partial class DynaTransformationProductTransactionRowAdd : UserControl, DynaUserControl
    {
        public DynaTransformationProductTransactionRowAdd()
        {
            this.InitializeComponent();
        }

        public DynaTransformationProductTransactionRowAdd(BaseInnerEditableListViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel,
            DynaTransformationProductTransactionRowModel model)
        {
            // The DataContext is assigned before InitializeComponent, so the XAML's bindings
            // attach to this view model from the start.
            this.DataContext = new DynaTransformationProductTransactionRowAddViewModel(innerEditableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
