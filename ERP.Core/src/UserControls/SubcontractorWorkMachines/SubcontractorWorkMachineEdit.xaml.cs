/*
 * WPF edit form for a subcontractor work machine, built like the add form. It uses an edit view
 * model over the parent inner list view model and the machine being edited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SubcontractorWorkMachines
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkMachineEdit.xaml
    /// </summary>
    public partial class SubcontractorWorkMachineEdit : DynaUserControl
    {
        #region Constructors

        public SubcontractorWorkMachineEdit()
        {
            InitializeComponent();   
        }
        
        public SubcontractorWorkMachineEdit(BaseInnerEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> innerEditableListViewModel, SubcontractorWorkMachineModel entityModel)
        {
            // Set before InitializeComponent so that bindings created while the XAML loads resolve
            // against this view model from the start.
            DataContext = new SubcontractorWorkMachineEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
