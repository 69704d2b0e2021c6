/*
 * Code-behind for the editable list of available heights; its constructor creates the list view
 * model, passing true, and sets it as DataContext before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.AvailableHeights
{
    /// <summary>
    /// Logica di interazione per AvailableHeightsEditableList.xaml
    /// </summary>
    public partial class AvailableHeightsEditableList : UserControl, DynaUserControl
    {
        public AvailableHeightsEditableList()
        {
            this.DataContext = new AvailableHeightsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
