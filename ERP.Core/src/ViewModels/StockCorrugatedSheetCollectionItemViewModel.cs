/*
 * Wraps one stocked product as a checkable list row with an entered quantity and a purchase-order
 * drill-down. Checking a row hands it to the OnIsChecked callback supplied by the owning list.
 * Every quantity set is clamped to the product's stock availability. The recap command enables
 * itself by querying purchase order rows for the product and opens a child window for it.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StockCorrugatedSheets;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class StockCorrugatedSheetCollectionItemViewModel : BaseCollectionItemViewModel<ProductModel, Product>
    {
        private bool _isChecked = false;
        private decimal _quantity = 0;
        private DelegateCommand _showPurchaseOrdersRecapCommand;
        /// <summary>
        /// Only a change to true calls OnIsChecked, and the call runs before the change
        /// notification. Unchecking just notifies.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                if (_isChecked)
                {
                    OnIsChecked(this);
                }
                NotifyPropertyChanged("IsChecked");
            }
        }
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                // Stored through CheckQuantity, so with 300 in stock, setting 500 stores 300 and
                // setting -5 stores 0.
                _quantity = CheckQuantity(value);
                NotifyPropertyChanged("Quantity");
            }
        }

        public DelegateCommand ShowPurchaseOrdersRecapCommand
        {
            get
            {
                if (_showPurchaseOrdersRecapCommand == null)
                {
                    _showPurchaseOrdersRecapCommand = new DelegateCommand(
                        (object param) => ShowPurchaseOrdersRecap(), (object param) => CanShowPurchaseOrdersRecap());
                }
                return _showPurchaseOrdersRecapCommand;
            }
        }

        public Action<StockCorrugatedSheetCollectionItemViewModel> OnIsChecked { get; set; }

        public StockCorrugatedSheetCollectionItemViewModel(ProductModel model, DynaWindow window, ErpDatabaseContainer dbContext, Action<StockCorrugatedSheetCollectionItemViewModel> onIsChecked)
            : base(model, window, dbContext)
        {
            OnIsChecked = onIsChecked;
        }

        public decimal CheckQuantity(decimal quantity)
        {
            return quantity < 0 ? 0 : Math.Min(quantity, Model.StockAvailability);
        }

        /// <summary>
        /// Opens a new context and queries each time the command's CanExecute is evaluated. It is
        /// true when any non-deleted purchase order row references this product.
        /// </summary>
        public bool CanShowPurchaseOrdersRecap()
        {
            using (ErpDatabaseContainer localDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return localDbContext.PurchaseOrderRows.Any(x => !x.IsDeleted && x.ProductId == Model.Entity.Id);
            }
        }

        public void ShowPurchaseOrdersRecap()
        {
            // The recap window is fixed at 1200 × 800, centred, with no maximise button. It is
            // opened through WindowsManager with a resource key as its title.
            Child view = new Child(new PurchaseOrdersRecapView
            {
                DataContext = new PurchaseOrdersRecapViewModel(Model.Entity.Id)
            });
            view.WindowState = WindowState.Normal;
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            view.ShowMaxRestoreButton = false;
            view.SetStaticDimensions(1200, 800);

            WindowsManager.OpenWindow(view, "StockCorrugatedSheets.PurchaseOrdersRecap.Title.Label");
        }

    }
}
