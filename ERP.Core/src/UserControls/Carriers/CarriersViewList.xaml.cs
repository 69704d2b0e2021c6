/*
 * Shows the carrier list view, and both constructors create a CarriersViewListViewModel as
 * DataContext before loading the XAML; the second also hands the view model an action that takes a
 * CarrierItem.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.Carriers;
using ERP.Database.Views;
using System;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarriersViewList.xaml
    /// </summary>
    public partial class CarriersViewList
    {
        public CarriersViewList()
        {
            DataContext = new CarriersViewListViewModel();
            InitializeComponent();
        }

        public CarriersViewList(Action<CarrierItem> item)
        {
            DataContext = new CarriersViewListViewModel(item);
            InitializeComponent();
        }
    }
}
