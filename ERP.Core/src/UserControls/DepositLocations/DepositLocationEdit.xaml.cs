/*
 * Code-behind for editing a deposit location. The second constructor sets an edit view model built
 * from the owning list's view model and the location id, then loads the markup; the first only
 * loads it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DepositLocations
{
    /// <summary>
    /// Lógica de interacción para DepositLocationEdit.xaml
    /// </summary>
    public partial class DepositLocationEdit : UserControl, DynaUserControl
    {
        public DepositLocationEdit()
        {
            InitializeComponent();
        }

        public DepositLocationEdit(DepositLocationsEditableListViewModel editableListViewModel, int depositLocationId)
        {
            DataContext = new DepositLocationEditViewModel(editableListViewModel, depositLocationId);

            InitializeComponent();
        }

    }
}
