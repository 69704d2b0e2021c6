/*
 * List control for check list rows with no view model of its own. Its DataContext comes from the
 * parent element through WPF inheritance.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.CheckListRows
{
    /// <summary>
    /// Lógica de interacción para CheckListRowsEditableList.xaml
    /// </summary>
    public partial class CheckListRowsEditableList : UserControl, DynaUserControl
    {
        public CheckListRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
