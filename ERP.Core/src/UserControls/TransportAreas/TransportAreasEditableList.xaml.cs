/*
 * Code-behind for the transport areas list control, which creates its own
 * TransportAreasEditableListViewModel, passing true, and sets it as DataContext before the XAML
 * loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportAreas
{
    /// <summary>
    /// Interaction logic for TransportAreasEditableList.xaml
    /// </summary>
    public partial class TransportAreasEditableList : UserControl, DynaUserControl
    {
        public TransportAreasEditableList()
        {
            DataContext = new TransportAreasEditableListViewModel(true);

            InitializeComponent();
        }

    }
}
