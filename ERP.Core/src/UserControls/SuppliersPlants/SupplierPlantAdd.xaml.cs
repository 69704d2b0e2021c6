/*
 * WPF add form for a supplier plant. The second constructor binds it to an add view model built
 * from the plants inner editable list view model and the plant model being added.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SuppliersPlants
{
    /// <summary>
    /// Interaction logic for SupplierPlantAdd.xaml
    /// </summary>
    public partial class SupplierPlantAdd : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// With no arguments, the data context is inherited from the parent element.
        /// </summary>
        public SupplierPlantAdd()
        {
            InitializeComponent();
        }

        public SupplierPlantAdd(SuppliersPlantsInnerEditableListViewModel suppliersPlantsInnerEditableListViewModel, SupplierPlantModel supplierPlantModel)
        {
            DataContext = new SupplierPlantAddViewModel(suppliersPlantsInnerEditableListViewModel, supplierPlantModel);
            InitializeComponent();
        }

        #endregion Constructors
    }
}
