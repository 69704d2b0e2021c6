using System;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductionOrderRowsStockCleaner
{
    /// <summary>
    /// One selectable production order row for stock cleanup; SelectedQuantity starts at Quantity
    /// and is kept within 0..Quantity, so a checked row never offers more than the row holds.
    /// </summary>
    public class ProductionOrderRowsStockCleanerItem : BaseViewModel
    {
        #region Private vars
        private bool _isChecked;
        private decimal _selectedQuantity;
        #endregion

        #region Props
        /// <summary>
        /// Callback to be user when changing the IsChecked property
        /// </summary>
        public Action IsCheckedCallBack { get; set; }

        /// <summary>
        /// Get or sets the value IsChecked
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The field is set before the callback runs, so the callback sees the new checked
                // state when it inspects the items.
                _isChecked = value;
                // IsCheckedCallBack is invoked without a null check, so every instance needs a
                // callback before IsChecked is assigned; the constructor never sets IsChecked, so
                // a null callback only fails on the first change.
                IsCheckedCallBack.Invoke();
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Gets or sets the value Raw material ProductionOrderRowId
        /// </summary>
        public int ProductionOrderRowId { get; set; }

        /// <summary>
        /// Gets or sets the value RawMatProductId
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the value RawMatMaterialTypeEnum
        /// </summary>
        public ProductionOrderRowsStockCleanerMaterialTypeEnum ProductTypeEnum { get; set; }

        /// <summary>
        /// Gets or sets the value OrderNumber
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the value OrderDate
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Gets or sets the value RowNumber
        /// </summary>
        public int RowNumber { get; set; }

        /// <summary>
        /// Gets or sets the value IsOrderLocked
        /// </summary>
        public bool IsOrderLocked { get; set; }

        /// <summary>
        /// Gets or sets the value of the ProductionIsClosed
        /// </summary>
        public bool IsProductionClosed { get; set; }

        /// <summary>
        /// Gets or sets the value of the IsSalesClosed
        /// </summary>
        public bool IsSalesClosed { get; set; }

        /// <summary>
        /// Gets or sets the value CustomerCode
        /// </summary>
        public string CustomerCode { get; set; }

        /// <summary>
        /// Gets or sets the value CustomerName
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the value RawMatProductCode
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the value RawMatProductDescription
        /// </summary>
        public string ProductDescription { get; set; }

        /// <summary>
        /// Gets or sets the value Quantity of this raw row
        /// </summary>
        public decimal Quantity { get; set; }
        #endregion

        #region Derived props
        /// <summary>
        /// Gets a unique prop for this viewmodel (this way the sql does not have to do anything on it)
        /// </summary>
        public string OrderFullName => $"{OrderNumber}.{RowNumber + 1:00}";

        /// <summary>
        /// The SelectedQuantity setter validates whet it's assigned against the prop
        /// Quantity (while the getter is just a normal getter)
        /// </summary>
        public decimal SelectedQuantity
        {
            get
            {
                return _selectedQuantity;
            }
            set
            {
                // Any value outside 0..Quantity becomes Quantity, not the nearest bound: with
                // Quantity 10, setting 12 gives 10 and setting -3 also gives 10, not 0.
                _selectedQuantity = value;
                // Quantity must already be set when this runs; the constructor assigns Quantity
                // before SelectedQuantity for that reason, otherwise a positive quantity would be
                // compared against 0 and reset.
                if (_selectedQuantity < 0 || _selectedQuantity > Quantity)
                {
                    _selectedQuantity = Quantity;
                }
                NotifyPropertyChanged(nameof(SelectedQuantity));
                // HasQuantity is derived from SelectedQuantity, so the view is told about it here,
                // whichever way the value is set.
                NotifyPropertyChanged(nameof(HasQuantity));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productionOrderRowId">Gets or sets the value Raw material ProductionOrderRowId</param>
        /// <param name="productId">Gets or sets the value RawMatProductId</param>
        /// <param name="productTypeEnum">Gets or sets the value RawMatMaterialTypeEnum</param>
        /// <param name="orderNumber">Gets or sets the value OrderNumber</param>
        /// <param name="orderDate">Gets or sets the value OrderDate</param>
        /// <param name="rowNumber">Gets or sets the value RowNumber</param>
        /// <param name="isOrderLocked">Gets or sets the value IsOrderLocked</param>
        /// <param name="isProductionClosed">Gets or sets the value ProductionIsClosed</param>
        /// <param name="isSalesClosed">Gets or sets the value SalesIsClosed</param>
        /// <param name="customerCode">Gets or sets the value CustomerCode</param>
        /// <param name="customerName">Gets or sets the value CustomerName</param>
        /// <param name="productCode">Gets or sets the value RawMatProductCode</param>
        /// <param name="productDescription">Gets or sets the value RawMatProductDescription</param>
        /// <param name="quantity">Gets or sets the value Quantity</param>
        /// <param name="isCheckedCallBack">Callback to be user when changing the IsChecked property</param>
        public ProductionOrderRowsStockCleanerItem(int productionOrderRowId, int productId, ProductionOrderRowsStockCleanerMaterialTypeEnum productTypeEnum, string orderNumber, DateTime orderDate,
            int rowNumber, bool isOrderLocked, bool isProductionClosed, bool isSalesClosed, string customerCode, string customerName, 
            string productCode, string productDescription, decimal quantity,
            Action isCheckedCallBack)
            : base(false)
        {
            ProductionOrderRowId = productionOrderRowId;
            ProductId = productId;
            ProductTypeEnum = productTypeEnum;
            OrderNumber = orderNumber;
            OrderDate = orderDate;
            RowNumber = rowNumber;
            IsOrderLocked = isOrderLocked;
            IsProductionClosed = isProductionClosed;
            IsSalesClosed = isSalesClosed;
            CustomerCode = customerCode;
            CustomerName = customerName;
            ProductCode = productCode;
            ProductDescription = productDescription;
            Quantity = quantity;
            // Starts with the full row quantity selected, so a newly built item reports
            // HasQuantity whenever Quantity is positive.
            SelectedQuantity = quantity;
            IsCheckedCallBack = isCheckedCallBack;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Checks if there is any selected quantity to investigate against
        /// RawMatQuantity just to seem more explicit
        /// </summary>
        public bool HasQuantity => SelectedQuantity > 0;
        #endregion
    }
}
