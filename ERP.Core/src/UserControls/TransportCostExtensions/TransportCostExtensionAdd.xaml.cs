/*
 * Code-behind for a form that adds a transport cost extension; its bindings read a view model made
 * from the inner list's view model, the extension model and its parent transport cost.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TransportCostExtensions;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCostExtensions
{
    /// <summary>
    /// Lógica de interacción para TransportCostExtensionAdd.xaml
    /// </summary>
    public partial class TransportCostExtensionAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use the one inherited from the parent element.
        /// </summary>
        public TransportCostExtensionAdd()
        {
            InitializeComponent();
        }

        public TransportCostExtensionAdd(TransportCostExtensionsInnerEditableListViewModel innerEditableListViewModel, TransportCostExtensionModel model, TransportCostModel transportCostModel)
        {
            DataContext = new TransportCostExtensionAddViewModel(innerEditableListViewModel, model, transportCostModel);
            InitializeComponent();
        }
    }
}
