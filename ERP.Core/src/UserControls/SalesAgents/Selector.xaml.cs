/*
 * Loads the selector markup only; as a plain UserControl it gets no BaseSelector binding logic.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesAgents
{
    public partial class Selector : UserControl, DynaUserControl
    {
        #region Lifecycle

        public Selector()
        {
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
