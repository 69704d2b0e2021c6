/*
 * Code-behind for a view that edits one purchase request closing code, chosen by id, through an
 * edit view model tied to the owning list view model.
 */
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;
using MongoDB.Driver;
using MongoDB.Bson;

namespace ERP.Core.UserControls.PurchaseRequestClosingCodes
{
    /// <summary>
    /// UserControl to do edit on a PurchaseRequestClosingCode/>
    /// </summary>
    public partial class PurchaseRequestClosingCodeEdit : UserControl, DynaUserControl
    {
        public PurchaseRequestClosingCodeEdit(BaseEditableListViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode> editableListViewModel, int PurchaseRequestClosingCodeId)
        {
            // The list view model and the id are forwarded as given; this control holds neither
            // after construction.
            DataContext = new PurchaseRequestClosingCodeEditViewModel(editableListViewModel, PurchaseRequestClosingCodeId);
            InitializeComponent();
        }
    }
}
