/*
 * Code-behind for a sales agent view; it only loads the markup and sets no data context in code.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.SalesAgents
{
    /// <summary>
    /// Hist:
    /// 2024-05-22 - Initial version
    /// </summary>
    public partial class SalesAgentView : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SalesAgentView()
        {
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
