/*
 * Code-behind for the purchase request closing code list view; each instance builds a fresh list
 * view model and binds its XAML to it.
 */
using Humanizer;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseRequestClosingCodes;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using ERP.Core.Models;
using MongoDB.Bson;

namespace ERP.Core.UserControls.PurchaseRequestClosingCodes
{
    /// <summary>
    /// to see the PurchaseRequestClosingCodes List View/>
    /// </summary>
    public partial class PurchaseRequestClosingCodesViewList : UserControl
    {
        public PurchaseRequestClosingCodesViewList()
        {
            // Assigned before InitializeComponent so the bindings in the markup find this view
            // model at load time.
            DataContext = new PurchaseRequestClosingCodesViewListViewModel();
            InitializeComponent();
        }
    }
}
