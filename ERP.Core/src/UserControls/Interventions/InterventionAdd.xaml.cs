/*
 * WPF user control for adding an intervention, optionally bound to an InterventionAddViewModel
 * built from a list view model and a model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;

namespace ERP.Core.UserControls.Interventions
{
    public partial class InterventionAdd : UserControl, DynaUserControl
    {
        public InterventionAdd()
        {
            InitializeComponent();
        }
        public InterventionAdd(ERP.Core.ViewModels.InterventionsEditableListViewModel editableListViewModel, ERP.Core.Models.InterventionModel model)
        {
            // Set before InitializeComponent, so bindings see the view model as the XAML loads.
            DataContext = new InterventionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
