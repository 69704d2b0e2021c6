/*
 * Backs a WPF control for editing one production order row routing, bound to an edit view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowRoutings
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowRoutingEdit.xaml
    /// </summary>
    public partial class ProductionOrderRowRoutingEdit : UserControl, DynaUserControl
    {
        public ProductionOrderRowRoutingEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the list through the generic IEditableListViewModel interface, so any list view
        /// model implementing it for this model and entity can host the editor, and takes the model
        /// itself rather than an id.
        /// </summary>
        public ProductionOrderRowRoutingEdit(IEditableListViewModel<ProductionOrderRowRoutingModel, ProductionOrderRowRouting> editableListViewModel, ProductionOrderRowRoutingModel model)
        {
            DataContext = new ProductionOrderRowRoutingEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
