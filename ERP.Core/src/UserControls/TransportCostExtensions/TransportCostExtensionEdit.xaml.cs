/*
 * Code-behind for a form that edits a transport cost extension, wiring it to an edit view model
 * built from the inner list's view model, the extension and its transport cost.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TransportCostExtensions;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCostExtensions
{
    /// <summary>
    /// Lógica de interacción para TransportCostExtensionEdit.xaml
    /// </summary>
    public partial class TransportCostExtensionEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, so bindings fall back to an inherited
        /// DataContext.
        /// </summary>
        public TransportCostExtensionEdit()
        {
            InitializeComponent();
        }

        public TransportCostExtensionEdit(TransportCostExtensionsInnerEditableListViewModel innerEditableListViewModel, TransportCostExtensionModel model, TransportCostModel transportCostModel)
        {
            DataContext = new TransportCostExtensionEditViewModel(innerEditableListViewModel, model, transportCostModel);
            InitializeComponent();
        }
    }
}
