using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SalesAgents
{
    /// <summary>
    /// Hist:
    /// 2024-05-21 - Added new fields: Code, ExternalCode and Description
    /// 2025-04-04 - Added new fields: TransportTypeAddDescription finding bug
    /// </summary>
    public partial class SalesAgentAdd : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SalesAgentAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The add form shares the owning list view model so the list can be updated after the new
        /// agent is saved.
        /// </summary>
        public SalesAgentAdd(SalesAgentsEditableListViewModel editableListViewModel, SalesAgentModel model)
        {
            // Assigned before InitializeComponent so the many field bindings resolve on first
            // load.
            DataContext = new SalesAgentAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
