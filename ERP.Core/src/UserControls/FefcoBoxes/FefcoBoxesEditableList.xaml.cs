/*
 * Code-behind for the editable list of FEFCO boxes, which creates its own list view model, built
 * with the argument true, before loading the XAML.
 */
namespace ERP.Core.UserControls.FefcoBoxes
{
    using ERP.Core.ViewModels;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FefcoBoxesEditableList.xaml
    /// </summary>
    public partial class FefcoBoxesEditableList : UserControl, DynaUserControl
    {
        public FefcoBoxesEditableList()
        {
            this.DataContext = new FefcoBoxesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
