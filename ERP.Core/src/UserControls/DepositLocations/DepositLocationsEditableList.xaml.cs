/*
 * Hosts the deposit locations editable list and gives it a new view model built with true before
 * the markup loads, so its bindings resolve against that view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DepositLocations
{
    /// <summary>
    ///     Lógica de interacción para DepositLocationsEditableList.xaml
    /// </summary>
    public partial class DepositLocationsEditableList : UserControl, DynaUserControl
    {

        public DepositLocationsEditableList()
        {
            DataContext = new DepositLocationsEditableListViewModel(true);

            InitializeComponent();
        }
        
    }
}
