/*
 * Holds the filter state for pallet rows: a flag for loading all pallets and an Sscc text, and
 * each setter raises change notification so a bound view can refresh. The constructor sets Sscc to
 * an empty string rather than null.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductTransactionRowPalletFilterModel : BaseFilterModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        private bool _shouldLoadAllPallets;

        private string _sscc;

        #region Properties

        public bool ShouldLoadAllPallets
        {
            get => _shouldLoadAllPallets;
            set
            {
                _shouldLoadAllPallets = value;
                NotifyPropertyChanged(nameof(ShouldLoadAllPallets));
            }
        }

        public string Sscc
        {
            get => _sscc;
            set
            {
                _sscc = value;
                NotifyPropertyChanged(nameof(Sscc));
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// A null entity is replaced with a new one; the property setters then raise notifications
        /// with the starting values.
        /// </summary>
        public ProductTransactionRowPalletFilterModel(ProductTransactionRowPallet entity = null) : base(entity ?? new ProductTransactionRowPallet())
        {
            ShouldLoadAllPallets = false;
            Sscc = "";
        }
        #endregion Constructors
    }
}
