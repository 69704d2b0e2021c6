/*
 * Code-behind for the edit form of a routing detail, which works on an existing detail model from
 * the inner list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Routings;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RoutingDetails
{
    /// <summary>
    /// Logica di interazione per RoutingDetailEdit.xaml
    /// </summary>
    public partial class RoutingDetailEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// With this constructor DataContext is left unset, so the inherited one is used.
        /// </summary>
        public RoutingDetailEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the role and routing edit forms, this one receives the model itself rather than
        /// an id.
        /// </summary>
        public RoutingDetailEdit(RoutingDetailsInnerEditableListViewModel innerEditableListViewModel, RoutingDetailModel model)
        {
            DataContext = new RoutingDetailEditViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
