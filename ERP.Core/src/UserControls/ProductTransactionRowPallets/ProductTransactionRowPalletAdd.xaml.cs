/*
 * Hosts the form for adding row pallets: it sets a ProductTransactionRowPalletAddViewModel, built
 * from the owning editable list view model, an untyped parameter list and the isMultiple flag, as
 * DataContext before InitializeComponent. With no parameterless constructor, XAML cannot create
 * it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.ProductTransactionRowPallets
{
    /// <summary>
    /// Logica di interazione per ProductTransactionRowPalletAdd.xaml
    /// </summary>
    public partial class ProductTransactionRowPalletAdd : UserControl, DynaUserControl
    {
        public ProductTransactionRowPalletAdd(IEditableListViewModel<ProductTransactionRowPalletModel, ProductTransactionRowPallet> editableListViewModel, List<object> param, bool isMultiple)
        {
            this.DataContext = new ProductTransactionRowPalletAddViewModel(editableListViewModel, param, isMultiple);
            this.InitializeComponent();
        }
    }
}
