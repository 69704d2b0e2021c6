/*
 * Code-behind for a suppliers search list: the view model receives only the supplier entity's id
 * and the optional window, which is null by default.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SuppliersSearchList : DynaUserControl
    {
        #region Constructors

        public SuppliersSearchList()
        {
            InitializeComponent();
        }

        public SuppliersSearchList(SupplierModel supplierModel,
            bool shouldPaginate = true,
            string dialogHostIdentifier = "SearchList_DialogHost",
            ApplicationFunctionalities.Templates.Windows.DynaWindow window = null)
        {
            // supplierModel and its Entity must both be non-null, or reading Id throws a
            // NullReferenceException.
            DataContext = new SuppliersSearchListViewModel(supplierModel.Entity.Id, window);
            InitializeComponent();
        }

        #endregion
    }
}
