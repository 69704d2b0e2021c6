namespace ERP.Core.UserControls.MachineProcessings
{
    using ERP.Core.ViewModels;
    using ERP.Core.ViewModels.ToolsMachines;
    using ERP.Database;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.Helpers;
    using ERP.Core.UserControls.Styles.Helpers;
    using System.Windows;
    using ERP.Core.Interfaces;
    using ERP.Domain.Interfaces;
    using FluentValidation;
    using ERP.Core.Extensions;
    using ERP.Core.ViewModels.Components.Interfaces;
    using ERP.Core.UserControls.Styles.Helpers.Components.View.Wrappers;

    public partial class MachineProcessingEdit : UserControl, DynaUserControl
    {
        public MachineProcessingEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The view model is built around the shared list and the model being edited, so saving
        /// writes through that list.
        /// </summary>
        public MachineProcessingEdit(MachineProcessingsInnerEditableListViewModel innerEditableListViewModel, MachineProcessingModel model)
        {
            // DataContext is set before InitializeComponent so bindings resolve against the view
            // model on the first pass.
            this.DataContext = new MachineProcessingEditViewModel(innerEditableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
