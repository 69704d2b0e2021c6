/*
 * Code-behind for the add-routing form, wired to the routings list view model and a routing model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.Routings
{
    public partial class RoutingAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set, so bindings use the context inherited from the parent.
        /// </summary>
        public RoutingAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is created before InitializeComponent so bindings find it on their first
        /// pass.
        /// </summary>
        public RoutingAdd(RoutingsEditableListViewModel editableListViewModel, RoutingModel model)
        {
            DataContext = new RoutingAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
