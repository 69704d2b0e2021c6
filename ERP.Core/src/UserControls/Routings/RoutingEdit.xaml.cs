/*
 * Code-behind for the edit-routing form, which builds its view model from the routings list and a
 * routing id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.Routings
{
    public partial class RoutingEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// DataContext stays inherited when this constructor is used.
        /// </summary>
        public RoutingEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the id is passed, so fetching the routing is up to RoutingEditViewModel.
        /// </summary>
        public RoutingEdit(RoutingsEditableListViewModel editableListViewModel, int routingId)
        {
            DataContext = new RoutingEditViewModel(editableListViewModel, routingId);

            InitializeComponent();
        }
    }
}
