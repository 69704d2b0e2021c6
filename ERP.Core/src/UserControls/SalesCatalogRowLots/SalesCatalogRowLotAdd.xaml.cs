/*
 * Add form for a sales catalog row lot. It passes the owning list's view model and the entity
 * model to SalesCatalogRowLotAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesCatalogRowLots
{
    public partial class SalesCatalogRowLotAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no arguments, DataContext stays unset here, so WPF inherits it from the parent
        /// element unless a caller assigns one.
        /// </summary>
        public SalesCatalogRowLotAdd()
        {
            InitializeComponent();
        }

        public SalesCatalogRowLotAdd(BaseInnerEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> innerEditableListViewModel, SalesCatalogRowLotModel entityModel)
        {
            // Assigned before the XAML loads, so bindings resolve against this view model.
            DataContext = new SalesCatalogRowLotAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
