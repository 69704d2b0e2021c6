/*
 * Code-behind for a view that adds a purchase request closing code: the owning list view model and
 * a prepared model go into a new add view model, which the XAML binds to.
 */
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;
using MongoDB.Driver;
using MongoDB.Bson;
using ERP.Core.UserControls.Styles.Components;

namespace ERP.Core.UserControls.PurchaseRequestClosingCodes
{
    /// <summary>
    /// UserControl to do add on a PurchaseRequestClosingCode/>
    /// </summary>
    public partial class PurchaseRequestClosingCodeAdd : UserControl, DynaUserControl
    {
        public PurchaseRequestClosingCodeAdd(BaseEditableListViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode> editableListViewModel, PurchaseRequestClosingCodeModel model)
        {
            // The DataContext is set before InitializeComponent so bindings resolve when the
            // markup is built.
            DataContext = new PurchaseRequestClosingCodeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
