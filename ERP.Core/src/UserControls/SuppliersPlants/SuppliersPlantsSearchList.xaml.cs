/*
 * Search list of supplier plants whose view model is built from a plant id and an optional window
 * reference.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SuppliersPlants
{
    public partial class SuppliersPlantsSearchList : UserControl, DynaUserControl
    {
        public SuppliersPlantsSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When dynaWindow is omitted, null goes to the view model. The id is passed on unchanged.
        /// </summary>
        public SuppliersPlantsSearchList(int supplierPlantId, DynaWindow dynaWindow = null)
        {
            DataContext = new SuppliersPlantsSearchListViewModel(supplierPlantId, dynaWindow);
            InitializeComponent();
        }
    }
}
