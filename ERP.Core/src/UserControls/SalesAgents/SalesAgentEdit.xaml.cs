using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SalesAgents
{
    /// <summary>
    /// Hist:
    /// 2024-05-21 - Added new fields: Code, ExternalCode and Description
    /// 2025-04-04 - Added new fields: TransportTypeAddDescription finding bug
    /// </summary>
    public partial class SalesAgentEdit : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SalesAgentEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes an id rather than a model; the edit view model loads the agent from it.
        /// </summary>
        public SalesAgentEdit(SalesAgentsEditableListViewModel editableListViewModel, int salesAgentId)
        {
            // Must come before InitializeComponent for the field bindings to attach on load.
            DataContext = new SalesAgentEditViewModel(editableListViewModel, salesAgentId);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
