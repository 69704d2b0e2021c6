/*
 * Form for editing an existing business unit, chosen by id: it passes the id and the editable
 * list's view model to the edit view model, which becomes the DataContext before
 * InitializeComponent.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BusinessUnits;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BusinessUnits
{
    /// <summary>
    /// Logica di interazione per BusinessUnitEdit.xaml
    /// </summary>
    public partial class BusinessUnitEdit : UserControl
    {
        public BusinessUnitEdit(BusinessUnitsEditableListViewModel editableListViewModel, int businessUnitId)
        {
            DataContext = new BusinessUnitEditViewModel(editableListViewModel, businessUnitId);

            InitializeComponent();
        }
    }
}
