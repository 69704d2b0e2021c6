/*
 * WPF add form for a subcontractor work machine. The second constructor builds an add view model
 * from the parent inner list view model and the machine model, and makes it the data context.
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
    /// Interaction logic for SubcontractorWorkMachineAdd.xaml
    /// </summary>
    public partial class SubcontractorWorkMachineAdd : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Leaves DataContext unset, so bindings use the data context inherited from the parent
        /// element.
        /// </summary>
        public SubcontractorWorkMachineAdd()
        {
            InitializeComponent();
        }

        public SubcontractorWorkMachineAdd(BaseInnerEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> innerEditableListViewModel, SubcontractorWorkMachineModel entityModel)
        {
            DataContext = new SubcontractorWorkMachineAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
