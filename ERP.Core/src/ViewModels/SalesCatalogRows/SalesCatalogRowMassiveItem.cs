/*
 * Holds one sales catalog row in a bulk operation together with its lots, and flags when that row
 * clashes with an existing catalog row. Assigning a new row to SalesCatalogRow runs
 * CheckExistingSalesCatalog. That method queries the database for a non-deleted row with the same
 * customer, currency, product and destination whose validity dates overlap. It stores the match in
 * ExistingSalesCatalogRow and sets WarningString for the view.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class SalesCatalogRowMassiveItem : BaseViewModel
    {
        private SalesCatalogRow _salesCatalogRow;
        private ObservableCollection<SalesCatalogRowLot> _salesCatalogRowLots;
        private string _warningString;

        public SalesCatalogRow SalesCatalogRow
        {
            get { return _salesCatalogRow; }
            set
            {
                _salesCatalogRow = value;
                // Only new rows are checked on assignment, and the check runs before the change
                // notification is raised, so WarningString is already set by then.
                if (_salesCatalogRow != null && _salesCatalogRow.IsNew)
                {
                    CheckExistingSalesCatalog(_salesCatalogRow);
                }

                NotifyPropertyChanged(nameof(SalesCatalogRow));
            }
        }
        public ObservableCollection<SalesCatalogRowLot> SalesCatalogRowLots
        {
            get
            {
                if (this._salesCatalogRowLots == null)
                {
                    this._salesCatalogRowLots = new ObservableCollection<SalesCatalogRowLot>();
                }

                return this._salesCatalogRowLots;
            }
            set
            {
                this._salesCatalogRowLots = value;
                this.NotifyPropertyChanged("SalesCatalogRowLots");
            }
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Falls back to 0 for both currency and product when no row is set.
                return Models.CurrencyModel.GetCurrencyDecimals(SalesCatalogRow?.CurrencyId ?? 0, SalesCatalogRow?.ProductId ?? 0);
            }
        }

        public string WarningString
        {
            get { return _warningString; }
            set 
            { 
                _warningString = value; 
                NotifyPropertyChanged(nameof(WarningString));
            }
        }

        public SalesCatalogRow ExistingSalesCatalogRow { get; set; }

        public SalesCatalogRowMassiveItem(SalesCatalogRow salesCatalogRow, List<SalesCatalogRowLot> lots) : base(true)
        {
            this.SalesCatalogRow = salesCatalogRow;
            // Copies the given lot list into a new observable collection.
            this.SalesCatalogRowLots = new ObservableCollection<SalesCatalogRowLot> (lots);
        }

        /// <summary>
        /// Although declared async, it contains no await, so the query and the warning update
        /// finish before the call returns.
        /// </summary>
        public async Task CheckExistingSalesCatalog(SalesCatalogRow item)
        {
            // A match needs the same keys and overlapping dates. The new start lies inside the
            // existing range, or the new end does, or the new range encloses the existing one. For
            // an existing range of days 10–20, a new range of 15–25 matches by its start, 5–12 by
            // its end, and 5–25 by enclosing. A new row is compared with all rows, while a saved
            // row excludes itself by Id. Only the first match is kept.
            ExistingSalesCatalogRow = DbContext.SalesCatalogRows
                .Include("Product")
                .Where(x => !x.IsDeleted &&
                    x.CustomerId == item.CustomerId &&
                    x.CurrencyId == item.CurrencyId &&
                    x.ProductId == item.ProductId &&
                    x.DestinationId == item.DestinationId &&
                    (item.IsNew || (!item.IsNew && x.Id != item.Id)) && (
                        (item.EffectiveDate >= x.EffectiveDate && item.EffectiveDate <= x.ExpirationDate) ||
                        (item.ExpirationDate >= x.EffectiveDate && item.ExpirationDate <= x.ExpirationDate) ||
                        (item.EffectiveDate <= x.EffectiveDate && item.ExpirationDate >= x.ExpirationDate)
                    )
                ).FirstOrDefault();

            // The warning names the clashing row's start and end dates in day/month/year form. A
            // null warning means no clash was found.
            if (ExistingSalesCatalogRow != null)
            {
                this.WarningString = Resources.Entities_SalesCatalogRow_Validators_AlreadyExistSalesCatalog_Label + " " +
                    $"({Resources.Entities_Default_Properties_From_Label} {ExistingSalesCatalogRow.EffectiveDate:dd/MM/yyyy} " +
                    $"{Resources.Entities_Default_Properties_To_Label} {ExistingSalesCatalogRow.ExpirationDate:dd/MM/yyyy})";
            }
            else
            {
                this.WarningString = null;
            }
        }
    }
}
