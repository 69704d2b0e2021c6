/*
 * Finishing add view that binds to a FinishingAddViewModel built from the finishing list view
 * model and a finishing model. The parameterless constructor leaves the DataContext to be
 * inherited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Finishings
{
    /// <summary>
    /// Logica di interazione per FinishingAdd.xaml
    /// </summary>
    public partial class FinishingAdd : UserControl, DynaUserControl
    {
        public FinishingAdd()
        {
            InitializeComponent();
        }

        public FinishingAdd(FinishingsEditableListViewModel editableListViewModel, FinishingModel model)
        {
            // Set before InitializeComponent, so the bindings find the view model as the XAML
            // loads.
            DataContext = new FinishingAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
