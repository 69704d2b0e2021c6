/*
 * Code-behind for a connections window. It takes its view model from the caller instead of
 * creating one, then loads its markup on top of the DynaWindow base.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaConnections;

namespace ERP.Core.UserControls.DynaConnections
{
    /// <summary>
    /// Interaction logic for DynaConnectionWindow.xaml
    /// </summary>
    public partial class DynaConnectionWindow: DynaWindow
    {
        public DynaConnectionWindow(
            DynaConnectionsViewModel dynaConnectionsViewModel)
            : base(null, false)
        {
            // The caller owns this view model, so any state the caller keeps in it is shown and
            // changed directly by this window.
            DataContext = dynaConnectionsViewModel;

            InitializeComponent();
        }
    }
}
