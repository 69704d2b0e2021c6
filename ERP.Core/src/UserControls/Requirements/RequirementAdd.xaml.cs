/*
 * Code-behind for adding a requirement: the second constructor passes the owning editable list and
 * the requirement model to a new RequirementAddViewModel, set as DataContext before the XAML
 * loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementAdd : UserControl, DynaUserControl
    {
        public RequirementAdd()
        {
            InitializeComponent();
        }

        public RequirementAdd(RequirementsEditableListViewModel editableListViewModel, RequirementModel model)
        {
            DataContext = new RequirementAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
