/*
 * Edit form for a machine processing entry; the second constructor wraps the parent inner list
 * view model and the entry model in a MachineProcessingEditViewModel and makes it the DataContext.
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

    public partial class MachineProcessingEdit : UserControl, DynaUserControl
    {
        public MachineProcessingEdit()
        {
            this.InitializeComponent();
        }

        public MachineProcessingEdit(MachineProcessingsInnerEditableListViewModel innerEditableListViewModel, MachineProcessingModel model)
        {
            // Set ahead of InitializeComponent, so the bindings created while loading the XAML
            // already resolve against the edit view model.
            this.DataContext = new MachineProcessingEditViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
