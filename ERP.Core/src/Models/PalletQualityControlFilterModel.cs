/*
 * Holds filter criteria for pallet quality control lists, each a nullable id whose setter raises a
 * change notification for bound views. The constructor sets in-stock and quality-status defaults
 * from application settings and clears the other criteria to null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class PalletQualityControlFilterModel : BaseFilterModel<Pallet, IGenericTable<ITableField>>
    {
        #region Properties

        private int? _customerId;

        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _supplierId;

        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _productGroupId;

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _productId;

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Defaulted in the constructor to the integer stored under the ProducingCustomerTypes:Yes
        /// settings key.
        /// </summary>
        private int? _inStockId;

        public int? InStockId
        {
            get { return _inStockId; }
            set
            {
                _inStockId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _paperTypeId;

        public int? PaperTypeId
        {
            get { return _paperTypeId; }
            set
            {
                _paperTypeId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Defaulted in the constructor to the integer stored under the PalletQualityStatus:ToCheck
        /// settings key.
        /// </summary>
        private int? _cQControlId;

        public int? CQControlId
        {
            get { return _cQControlId; }
            set
            {
                _cQControlId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _inboundProductTransactionRowId;

        public int? InboundProductTransactionRowId
        {
            get { return _inboundProductTransactionRowId; }
            set
            {
                _inboundProductTransactionRowId = value;
                NotifyPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Both defaults are read once through AppSettings.GetValue&lt;int&gt;, so a later settings
        /// change affects only models built afterwards. Each of the assignments to null that follow
        /// still raises its own notification.
        /// </summary>
        public PalletQualityControlFilterModel(Pallet entity = null) : base(entity ?? new Pallet())
        {
            InStockId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
            CQControlId = AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.PalletQualityStatus:ToCheck");

            CustomerId = null;
            SupplierId = null;

            ProductId = null;
            ProductGroupId = null;

            PaperTypeId = null;
            InboundProductTransactionRowId = null;
        }

        #endregion Constructor
    }
}
