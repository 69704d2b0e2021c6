/*
 * Builds a per-quality list of supplier catalog prices for a given sheet size, quantity and
 * reference date, so that qualities can be compared side by side. Either constructor stores its
 * inputs through the notifying properties and then calls RefreshList. RefreshList gathers the
 * qualities (the caller's list, plus the one with QualityId when set) and works out the sheet
 * area. It then finds suppliers with catalog entries valid on RefDate and asks the folding-carton
 * or corrugated catalog helper for their prices. Each quality becomes one QualityPrice in Items,
 * holding its sorted supplier rows and the sheet size its weight is computed from.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Qualities
{
    public class QualitiesCompareViewModel : BaseViewModel
    {
        #region Private members
        private bool showEmpty;
        private decimal _sheetWidth;
        private decimal _sheetLength;
        private decimal _quantity;
        /// <summary>
        /// Zero, the value left by the list-based constructor, means no quality is read from the
        /// database by id.
        /// </summary>
        private int _qualityId;
        private DateTime _refDate;
        /// <summary>
        /// Sheet area that replaces the one computed from length and width whenever IsNullOrZero
        /// reports false for it.
        /// </summary>
        private decimal _paramM2Sheet;
        private ObservableCollection<QualityPrice> _items;
        private DelegateCommand _refreshListCommand;
        #endregion

        #region Public Properties
        public bool ShowEmpty
        {
            get { return showEmpty; }
            set { showEmpty = value; NotifyPropertyChanged("ShowEmpty"); }
        }
        public decimal SheetWidth
        {
            get { return _sheetWidth; }
            set
            {
                _sheetWidth = value;
                NotifyPropertyChanged(nameof(SheetWidth));
            }
        }
        public decimal SheetLength
        {
            get { return _sheetLength; }
            set
            {
                _sheetLength = value;
                NotifyPropertyChanged(nameof(SheetLength));
            }
        }
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        public int QualityId
        {
            get => _qualityId;
            set
            {
                _qualityId = value;
                NotifyPropertyChanged(nameof(QualityId));
            }
        }

        public DateTime RefDate
        {
            get => _refDate;
            set
            {
                _refDate = value;
                NotifyPropertyChanged(nameof(RefDate));
            }
        }

        public decimal ParamM2Sheet
        {
            get => _paramM2Sheet;
            set
            {
                _paramM2Sheet = value;
                NotifyPropertyChanged(nameof(ParamM2Sheet));
            }
        }
        /// <summary>
        /// Qualities supplied by the caller; when this list is non-empty, RefreshList works on this
        /// same list instance.
        /// </summary>
        public List<Quality> BaseItems { get; set; }
        /// <summary>
        /// Created on first read, so RefreshList can clear it even when the date-based constructor
        /// never assigned it.
        /// </summary>
        public ObservableCollection<QualityPrice> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<QualityPrice>();
                }
                return _items;
            }
            set
            {
                _items = value;
                NotifyPropertyChanged(nameof(Items));
            }
        }
        /// <summary>
        /// Built once on first access; the command parameter is ignored and RefreshList is started
        /// without awaiting it.
        /// </summary>
        public DelegateCommand RefreshListCommand
        {
            get
            {
                if (_refreshListCommand == null)
                {
                    _refreshListCommand = new DelegateCommand((param) => { RefreshList(); });
                }
                return _refreshListCommand;
            }
        }


        #endregion


        #region Constructor
        /// <summary>
        /// Used with caller-supplied qualities. QualityId, RefDate and ParamM2Sheet keep their
        /// defaults, so nothing is loaded by id, the date falls back to today and the area comes
        /// from the sheet size.
        /// </summary>
        public QualitiesCompareViewModel(List<Quality> models, decimal quantity = 1, decimal sheetWidth = 1000, decimal sheetLength = 1000)
            : base(true)
        {
            Quantity = quantity;
            SheetLength = sheetLength;
            SheetWidth = sheetWidth;
            BaseItems = models;
            Items = new ObservableCollection<QualityPrice>();
            // RefreshList is not awaited, but its body contains no await, so all of its work
            // completes before the constructor returns.
            RefreshList();
        }
        /// <summary>
        /// Used for a single quality looked up by id. paramM2Sheet defaults to 1, so unless 0 is
        /// passed, an area of 1 overrides the one computed from the sheet size.
        /// </summary>
        public QualitiesCompareViewModel(DateTime date, int qualityId, decimal quantity = 1, decimal paramM2Sheet = 1, decimal sheetLength = 1000, decimal sheetWidth = 1000)
            : base(true)
        {
            Quantity = quantity;
            SheetLength = sheetLength;
            SheetWidth = sheetWidth;
            QualityId = qualityId;
            RefDate = date;
            ParamM2Sheet = paramM2Sheet;
            RefreshList();
        }
        #endregion

        #region Private members

        /// <summary>
        /// Rebuilds Items from scratch with one QualityPrice per gathered quality, in gathering
        /// order, even when no supplier price is found; IsEmpty then marks that entry.
        /// </summary>
        public async Task RefreshList()
        {
            Items.Clear();
            var items = new List<Quality>();
            // A null or empty BaseItems leaves a fresh empty list, so only the QualityId lookup
            // can add a quality.
            if (BaseItems != null && BaseItems.Any())
            {
                items = BaseItems;
            }

            if (!QualityId.IsNullOrZero())
            {
                items.Add(DbContext.Qualities.Where(x => x.Id == QualityId).FirstOrDefault());
            }

            // Sheet area is length times width divided by 1000000: 1000 x 1000 gives 1, and 800 x
            // 1200 gives 960000 / 1000000 = 0.96.
            decimal m2_sheet = (SheetLength * SheetWidth) / 1000000;
            if (!ParamM2Sheet.IsNullOrZero())
            {
                m2_sheet = ParamM2Sheet;
            }

            // MinValue is the unset default, so an unset date becomes today, and that value is
            // kept for later refreshes.
            if (RefDate == DateTime.MinValue)
            {
                RefDate = DateTime.Today;
            }

            foreach (var quality in items)
            {
                // Reads suppliers with any non-deleted catalog entry whose effective and
                // expiration dates, compared by day only, enclose RefDate. Distinct collapses
                // suppliers that have several such entries. The filter does not use the quality,
                // so the same supplier set is read for every quality.
                var supplierList = DbContext.QualityCatalogs
                    .Include(x => x.Supplier)
                    .Where(x => !x.IsDeleted &&
                    DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(RefDate)
                    && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(RefDate)
                    && x.SupplierId != null)
                    .AsNoTracking()
                    .Select(x => x.Supplier)
                    .Distinct()
                    .ToList();

                // Each row holds the supplier, the supplier description, the price and the ECT
                // value; folding-carton rows leave the description and ECT null.
                var list = new List<Tuple<Supplier, string, decimal, decimal?>>();

                foreach (var supplier in supplierList)
                {
                    // Folding carton gives at most one per-kg price per supplier; any other type
                    // goes down the corrugated path, which may give several per-square-metre rows.
                    if (quality.Type == QualityType.FoldingCarton)
                    {
                        // The quality's grammage, or 0 when it has none, and the sheet area feed
                        // the lookup.
                        var price = FoldingCartonQualityCatalogHelper.GetCatalogPrice(
                        DbContext,
                        quality.Id,
                        supplier.Id,
                        Quantity,
                        null,
                        quality.Grammage.GetValueOrDefault(),
                        m2_sheet);

                        if (price != null)
                        {
                            list.Add(new Tuple<Supplier, string, decimal, decimal?>(
                                supplier,
                                null,
                                price.CurrentPriceKg,
                                null)
                            );
                        }
                    }
                    else
                    {
                        //Corrugated
                        var prices = CorrugatedSheetQualityCatalogHelper.GetCatalogPrices(
                        DbContext,
                        quality.Id,
                        supplier.Id,
                        Quantity,
                        null,
                        SheetLength,
                        m2_sheet);
                        if (prices != null)
                        {
                            foreach (var price in prices)
                            {
                                list.Add(new Tuple<Supplier, string, decimal, decimal?>(
                                supplier,
                                price.QualitySupplierDescription,
                                price.CurrentPriceM2,
                                price.QualitySupplierEct)
                                    );
                            }
                        }
                    }
                }
                // Rows are sorted by description. LINQ's default string ordering puts null
                // descriptions first, and rows with equal keys keep their supplier order.
                Items.Add
                (
                    new QualityPrice
                    {
                        SheetWidth = SheetWidth,
                        SheetLength = SheetLength,
                        Quality = quality,
                        SuppliersPrices = list.OrderBy(x => x.Item2).ToList(),
                        IsEmpty = !(list.Count > 0)
                    }
                );
            }

        }


        #endregion
    }
    /// <summary>
    /// One comparison entry: a quality, the sheet size it was priced for and its supplier price
    /// rows.
    /// </summary>
    public class QualityPrice
    {
        #region Private members
        private QualityModel _qualityModel;
        #endregion

        #region Public Properties
        public bool IsEmpty { get; set; }
        public Quality Quality { get; set; }
        /// <summary>
        /// Built from Quality on first read and then cached, so assigning Quality afterwards does
        /// not change it.
        /// </summary>
        public QualityModel QualityModel
        {
            get
            {
                if (_qualityModel == null)
                {
                    _qualityModel = new QualityModel(Quality);
                }
                return _qualityModel;
            }
        }
        public decimal SheetWidth { get; set; }
        public decimal SheetLength { get; set; }
        /// <summary>
        /// Multiplies TotalGrammage by the width and the length, each divided by 1000. With
        /// TotalGrammage 500 and an 800 x 1200 sheet: 500 x 0.8 x 1.2 = 480.
        /// </summary>
        public decimal Weight
        {
            get
            {
                return QualityModel.TotalGrammage * (SheetWidth / 1000) * (SheetLength / 1000);
            }
        }
        public List<Tuple<Supplier, string, decimal, decimal?>> SuppliersPrices { get; set; }
        #endregion

        #region Constructor
        public QualityPrice()
        {
        }
        #endregion
    }
}
