/*
 * Code-behind for a control that shows one supplier: its view model takes any view list view model
 * over supplier models and entities, together with the supplier model, and is set as data context
 * before the XAML loads.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SupplierView : DynaUserControl
    {
        #region Constructors

        public SupplierView()
        {
            InitializeComponent();
        }

        public SupplierView(IViewListViewModel<SupplierModel, Supplier> editableListViewModel, SupplierModel model)
        {
            DataContext = new SupplierViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
