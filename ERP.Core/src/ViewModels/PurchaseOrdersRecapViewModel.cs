/*
 * View model that lists the ten most recent non-deleted purchase order rows for one product and
 * opens the purchase order of a chosen row. The product id comes from the constructor. The row
 * list is loaded the first time PurchaseOrderRowsList is read, using a short-lived context, and is
 * then cached, so changing ProductId afterwards does not reload it. The open command is built on
 * first access and is always enabled.
 */
#region

using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Domain;

#endregion

namespace ERP.Core.ViewModels
{
    public class PurchaseOrdersRecapViewModel : BaseViewModel
    {
        private DelegateCommand _openPurchaseOrderCommand;
        private ObservableCollection<PurchaseOrderRow> _purchaseOrderRowsList;

        public DelegateCommand OpenPurchaseOrderCommand
        {
            get
            {
                if (_openPurchaseOrderCommand != null)
                    return _openPurchaseOrderCommand;

                // The command parameter is cast with as, so the bound parameter is expected to be
                // the clicked PurchaseOrderRow.
                _openPurchaseOrderCommand = new DelegateCommand(param => OpenPurchaseOrder(param as PurchaseOrderRow),
                    param => CanOpenPurchaseOrder());
                return _openPurchaseOrderCommand;
            }
            set
            {
                // The setter raises change notification so that bindings pick up a replaced
                // command.
                _openPurchaseOrderCommand = value;
                NotifyPropertyChanged(nameof(OpenPurchaseOrderCommand));
            }
        }

        public ObservableCollection<PurchaseOrderRow> PurchaseOrderRowsList
        {
            get
            {
                if (_purchaseOrderRowsList != null) return _purchaseOrderRowsList;
                // The context is disposed at the end of the using block, so every navigation shown
                // by the view (PurchaseOrder, Supplier, Product, ProductGroup) is eager-loaded by
                // the includes below.
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(
                                       DatabaseContextManager.ConnectionStringsManager
                                           .SelectedConnectionString))
                {
                    // Sorted newest document date first, with ties broken by the higher document
                    // number, then cut to 10 rows; e.g. two rows dated the same day with numbers
                    // 15 and 16 list 16 first.
                    var purchaseOrders = db.PurchaseOrderRows.Include(nameof(PurchaseOrder))
                        .Include(nameof(PurchaseOrder) + "." + nameof(Supplier))
                        .Include(nameof(Product)).Include(nameof(Product) + "." + nameof(ProductGroup))
                        .Where(x => !x.IsDeleted && x.ProductId == ProductId).OrderByDescending(x => x.PurchaseOrder.DocumentDate).ThenByDescending(x=>x.PurchaseOrder.DocumentNumber).Take(10);

                    _purchaseOrderRowsList = new ObservableCollection<PurchaseOrderRow>(purchaseOrders);
                }
                return _purchaseOrderRowsList;
            }
        }

        public int ProductId { get; set; }

        public PurchaseOrdersRecapViewModel(int productId) : base(true)
        {
            ProductId = productId;
        }

        /// <returns>True => can open the purchase order, false => otherwise</returns>
        public bool CanOpenPurchaseOrder()
        {
            return true;
        }
        public void OpenPurchaseOrder(PurchaseOrderRow purchaseOrderRow)
        {
            // The purchase order editor is opened by the row's PurchaseOrderId, maximized and
            // owned by this view model's Window.
            WindowsManager.OpenWindowDialog(new ViewWindow(new PurchaseOrderEdit(null, purchaseOrderRow.PurchaseOrderId), false)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, Window, Properties.Resources.PurchaseOrders_PurchaseOrderView_Title_Label);
        }

        /// <summary>
        /// Culture changes trigger no refresh in this view model.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
