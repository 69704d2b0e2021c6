/*
 * WPF edit form for a supplier plant, bound to an edit view model over the parent inner list view
 * model and the plant model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace

namespace ERP.Core.UserControls.SuppliersPlants
{
    /// <summary>
    /// Interaction logic for SupplierPlantEdit.xaml
    /// </summary>
    public partial class SupplierPlantEdit : DynaUserControl
    {
        #region Constructors

        public SupplierPlantEdit()
        {
            InitializeComponent();
        }

        public SupplierPlantEdit(BaseInnerEditableListViewModel<SupplierPlantModel, SupplierPlant> suppliersPlantsInnerEditableListViewModel, SupplierPlantModel supplierPlantModel)
        {
            // The list view model's DbContext is passed along, so the edit view model works
            // through the same context instance as the list that opened it.
            DataContext = new SupplierPlantEditViewModel(suppliersPlantsInnerEditableListViewModel, supplierPlantModel, suppliersPlantsInnerEditableListViewModel.DbContext);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
