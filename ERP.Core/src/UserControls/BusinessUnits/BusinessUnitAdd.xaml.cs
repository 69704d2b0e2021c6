/*
 * Form for adding a business unit: it passes the editable list's view model and the unit's model
 * to a new view model, which becomes the DataContext before the XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BusinessUnits;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BusinessUnits
{
    /// <summary>
    /// Logica di interazione per BusinessUnitAdd.xaml
    /// </summary>
    public partial class BusinessUnitAdd : UserControl
    {
        public BusinessUnitAdd(BusinessUnitsEditableListViewModel editableListViewModel, BusinessUnitModel model)
        {
            DataContext = new BusinessUnitAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
