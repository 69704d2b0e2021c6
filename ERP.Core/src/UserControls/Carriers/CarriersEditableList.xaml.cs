/*
 * Hosts the editable carrier list, creating its own CarriersEditableListViewModel with the
 * argument true and setting it as DataContext before the XAML is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarriersEditableList.xaml
    /// </summary>
    public partial class CarriersEditableList : DynaUserControl
    {
        public CarriersEditableList()
        {
            DataContext = new CarriersEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
