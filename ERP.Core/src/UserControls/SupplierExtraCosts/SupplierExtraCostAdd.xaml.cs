/*
 * Builds the supplier extra cost add control, either with markup only or with a
 * SupplierExtraCostAddViewModel over the owning list and the entity model as its DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SupplierExtraCosts;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SupplierExtraCosts
{
    /// <summary>
    /// Interaction logic for SupplierExtraCostAdd.xaml
    /// </summary>
    public partial class SupplierExtraCostAdd : UserControl, DynaUserControl
    {

        #region Constructors
        public SupplierExtraCostAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts any inner editable list view model over SupplierExtraCostModel and
        /// SupplierExtraCost, not only one derived class.
        /// </summary>
        public SupplierExtraCostAdd(BaseInnerEditableListViewModel<SupplierExtraCostModel, SupplierExtraCost> innerEditableListViewModel, SupplierExtraCostModel entityModel)
        {
            DataContext = new SupplierExtraCostAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
        #endregion
    }
}
