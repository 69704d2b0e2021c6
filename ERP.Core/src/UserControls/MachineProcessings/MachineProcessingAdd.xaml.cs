/*
 * Add form for a machine processing entry; the second constructor wraps the parent inner list view
 * model and the entry model in a MachineProcessingAddViewModel and makes it the DataContext.
 */
namespace ERP.Core.UserControls.MachineProcessings
{
    using ERP.Core.ViewModels;
    using ERP.Core.ViewModels.ToolsMachines;
    using ERP.Database;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.Helpers;
    using System.Windows;
    using ERP.Core.Interfaces;
    using ERP.Domain.Interfaces;
    using FluentValidation;

    public partial class MachineProcessingAdd : UserControl, DynaUserControl
    {
        public MachineProcessingAdd()
        {
            this.InitializeComponent();
        }

        public MachineProcessingAdd(MachineProcessingsInnerEditableListViewModel innerEditableListViewModel, MachineProcessingModel model)
        {
            // Assigned before InitializeComponent so the XAML bindings find the view model as soon
            // as they are created.
            this.DataContext = new MachineProcessingAddViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
