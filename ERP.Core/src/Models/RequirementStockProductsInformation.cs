/*
 * Holds one stock product with its administrative, purchase-ordered and reserved quantities and an
 * available stock computed from them, and reports checking back through a callback.
 */
using ERP.Database;
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Core.Models
{
    public class RequirementStockProductsInformation : INotifyPropertyChangedExtension
    {
        private bool _isChecked;
        public Product StockProduct { get; set; }
        public decimal AdministrativeStock { get; set; }
        public decimal PurchaseOrderedStock { get; set; }
        public decimal ReservationRowsStock { get; set; }

        public decimal AvailableStock { get; set; }

        public Action<RequirementStockProductsInformation> OnIsChecked { get; set; }
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // Only setting the flag to true calls OnIsChecked, and it does so before the
                // change notification; unchecking only notifies.
                if (_isChecked)
                {
                    OnIsChecked(this);
                }
                NotifyPropertyChanged();
            }
        }



        public RequirementStockProductsInformation(Product stockProduct, decimal administrativeStock, decimal purchaseOrderedStock, decimal reservationRowsStock, Action<RequirementStockProductsInformation> onIsChecked)
        {
            StockProduct = stockProduct;
            AdministrativeStock = administrativeStock;
            PurchaseOrderedStock = purchaseOrderedStock;
            ReservationRowsStock = reservationRowsStock;
            OnIsChecked = onIsChecked;

            // Example: 100 administrative plus 40 ordered minus 30 reserved gives 110. The value
            // is computed once here, so later changes to the three stock properties do not update
            // it.
            AvailableStock = administrativeStock + purchaseOrderedStock - reservationRowsStock;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
