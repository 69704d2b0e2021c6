/*
 * Code-behind for adding a deposit location. The parameterless constructor just loads the markup,
 * while the other first wraps the owning list's view model and a deposit location model in an add
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DepositLocations
{
    /// <summary>
    /// Lógica de interacción para DepositLocationAdd.xaml
    /// </summary>
    public partial class DepositLocationAdd : UserControl, DynaUserControl
    {
        public DepositLocationAdd()
        {
            InitializeComponent();
        }

        public DepositLocationAdd(DepositLocationsEditableListViewModel editableListViewModel, DepositLocationModel model)
        {
            DataContext = new DepositLocationAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }

    }
}
