/*
 * Editable list of business units that creates its own view model with true as the only argument,
 * then loads the XAML.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Components;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.BusinessUnits;

namespace ERP.Core.UserControls.BusinessUnits
{
    /// <summary>
    /// Logica di interazione per BusinessUnitsEditableList.xaml
    /// </summary>
    public partial class BusinessUnitsEditableList : UserControl
    {
        public BusinessUnitsEditableList()
        {
            // This is the view model type that BusinessUnitAdd and BusinessUnitEdit take as their
            // first argument.
            DataContext = new BusinessUnitsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
