/*
 * Code-behind for the add form of a routing detail, tied to the inner editable list of routing
 * details.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Routings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.RoutingDetails
{
    /// <summary>
    /// Logica di interazione per RoutingDetailAdd.xaml
    /// </summary>
    public partial class RoutingDetailAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With this constructor the control keeps the DataContext it inherits, since none is set
        /// here.
        /// </summary>
        public RoutingDetailAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The inner list view model and the detail model are handed to RoutingDetailAddViewModel,
        /// and InitializeComponent runs only once DataContext has been assigned.
        /// </summary>
        public RoutingDetailAdd(RoutingDetailsInnerEditableListViewModel innerEditableListViewModel, RoutingDetailModel model)
        {
            DataContext = new RoutingDetailAddViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
