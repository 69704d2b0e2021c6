/*
 * Code-behind for the editable list of rebate rows; it creates no view model, so its DataContext
 * comes from its parent or its markup.
 */
namespace ERP.Core.UserControls.RebateRows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;


/// <summary>
/// Interaction logic for RebateRowsEditableList.xaml
/// </summary>
public partial class RebateRowsEditableList : UserControl, DynaUserControl
{
    public RebateRowsEditableList() { this.InitializeComponent(); }
}
