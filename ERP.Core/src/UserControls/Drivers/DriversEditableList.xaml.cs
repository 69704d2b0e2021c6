/*
 * Code-behind for an editable driver list control that builds its own view model when it is
 * constructed.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Drivers
{
    /// <summary>
    /// Logica di interazione per DriversEditableList.xaml
    /// </summary>
    public partial class DriversEditableList : UserControl, DynaUserControl
    {
        public DriversEditableList()
        {
            // The view model is set before InitializeComponent, so XAML bindings resolve against
            // it as soon as the markup loads.
            DataContext = new DriversEditableListViewModel (true);
            InitializeComponent();
        }   
    }
}
