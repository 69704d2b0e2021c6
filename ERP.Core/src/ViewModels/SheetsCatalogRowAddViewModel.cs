/*
 * A dialog view model for adding a row to a sheets catalog. It exposes the row's dates, quality,
 * price, discount and net price for binding, clamps the dates as they are set, and recomputes the
 * row's rebate cost whenever a pricing field changes. The rebate percentage is the highest one
 * among the customer's rebates that are valid today; it is queried once and then cached. The
 * formats list and the quality search list are built on first access. Saving only attaches the new
 * entity to the parent list's context and collection, and nothing is written to the database here.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowAddViewModel : BaseAddViewModel<SheetsCatalogRowModel, SheetsCatalogRow>
    {
        /// <summary>
        /// Holds the cached rebate percentage. It stays null until HighestRebate is first read, and
        /// after that this class never resets it, so rebate changes made later are not seen while
        /// the dialog is open.
        /// </summary>
        private decimal? _highestRebate;
        private SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel _sheetsCatalogRowFormatsInnerEditableListViewModel;
        private bool _canSaveSheetsCatalogRow;
        /// <summary>
        /// When set, this is the lowest value EffectiveDate can take.
        /// </summary>
        private DateTime? _isFromRecalcDate;
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel;
        public DateTime EffectiveDate
        {
            get => Model.Entity.EffectiveDate;
            set
            {
                // Setting a value later than ExpirationDate stores ExpirationDate instead, so the
                // row's range cannot be inverted from this side.
                if (value <= ExpirationDate) Model.Entity.EffectiveDate = value; else Model.Entity.EffectiveDate = ExpirationDate;
                // The recalc floor is applied after the expiration cap, so when both constrain the
                // value the floor wins.
                if (IsFromRecalcDate != null)
                    if(Model.Entity.EffectiveDate < IsFromRecalcDate.Value)
                        Model.Entity.EffectiveDate = IsFromRecalcDate.Value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime ExpirationDate
        {
            get => Model.Entity.ExpirationDate;
            set
            {
                // The value is first kept at or after EffectiveDate, then capped at the parent
                // catalog's expiration when a catalog is attached. The catalog cap is applied
                // last, so it takes precedence.
                if (value >= EffectiveDate) Model.Entity.ExpirationDate = value; else Model.Entity.ExpirationDate = EffectiveDate;
                if(Model.Entity.SheetsCatalog != null && Model.Entity.ExpirationDate > Model.Entity.SheetsCatalog.ExpirationDate) 
                    Model.Entity.ExpirationDate = Model.Entity.SheetsCatalog.ExpirationDate;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public int QualityId
        {
            get => Model.QualityId;
            set
            {
                // Change notices for Price and NetPrice are raised too, so that bound price fields
                // re-read the model after the quality changes. The rebate cost is then recomputed.
                Model.QualityId = value; 
                NotifyPropertyChanged(nameof(QualityId));
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(NetPrice));
                _calculateRebateCost();
            }
        }
        public decimal Price
        {
            get => Model.Price;
            set
            {
                Model.Price = value; 
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(NetPrice));
                _calculateRebateCost();
            }
        }
        public decimal Discount
        {
            get => Model.Discount;
            set
            {
                Model.Discount = value; 
                NotifyPropertyChanged(nameof(Discount));
                NotifyPropertyChanged(nameof(NetPrice));
                _calculateRebateCost();
            }
            
        }

        public decimal NetPrice
        {
            get => Model.NetPrice;
            set
            {
                // Price is notified as well as NetPrice, so the view re-reads both from the model
                // after this edit.
                Model.NetPrice = value; 
                NotifyPropertyChanged(nameof(NetPrice));
                NotifyPropertyChanged(nameof(Price));
                _calculateRebateCost();
            }
        }

        public decimal HighestRebate
        {
            get
            {
                // Requires Model.Entity.SheetsCatalog to be non-null, because its CustomerId is
                // read directly.
                if (_highestRebate == null)
                {
                    int customerId = Model.Entity.SheetsCatalog.CustomerId;
                    DateTime today = DateTime.Today;
                    // Takes the highest Percentage among non-deleted rebate rows of non-deleted
                    // rebates for the catalog's customer whose validity range covers today,
                    // comparing date parts only. DefaultIfEmpty(0) makes the result 0 when nothing
                    // matches, where Max on an empty sequence would otherwise fail.
                    _highestRebate = SourceInnerEditableListViewModel.DbContext.RebateRows.Where(x => 
                        !x.IsDeleted &&
                        !x.Rebate.IsDeleted && 
                        x.Rebate.CustomerId == customerId && 
                        DbFunctions.TruncateTime(x.Rebate.EffectiveDate) <= today && 
                        DbFunctions.TruncateTime(x.Rebate.ExpirationDate) >= today).Select(x => x.Percentage).DefaultIfEmpty(0).Max();
                }

                return _highestRebate.Value;
            }
        }

        public SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel SheetsCatalogRowFormatsInnerEditableListViewModel
        {
            get
            {
                // Created over the entity's own format collection and bound to this dialog's
                // DbContext. The HighestRebate query uses the parent list's context instead.
                if (_sheetsCatalogRowFormatsInnerEditableListViewModel == null)
                    _sheetsCatalogRowFormatsInnerEditableListViewModel = new SheetsCatalogRowFormats.SheetsCatalogRowFormatsInnerEditableListViewModel(Model.Entity.SheetsCatalogRowFormats, DbContext, Model);
                return _sheetsCatalogRowFormatsInnerEditableListViewModel;
            }
        }

        public bool CanSaveSheetsCatalogRow
        {
            get => _canSaveSheetsCatalogRow;
            set
            {
                _canSaveSheetsCatalogRow = value;
                NotifyPropertyChanged(nameof(CanSaveSheetsCatalogRow));
            }
        }

        public bool HasSaved { get; set; } = false;

        public DateTime? IsFromRecalcDate
        {
            get => _isFromRecalcDate;
            set
            {
                _isFromRecalcDate = value;
                NotifyPropertyChanged(nameof(IsFromRecalcDate));
            }
        }

        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // Technical qualities are excluded by a default filter, so they can never be
                    // picked for a catalog row.
                    _qualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Technical);
                }
                return _qualitiesSearchListViewModel;
            }
        }

        public SheetsCatalogRowAddViewModel(BaseInnerEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> innerEditableListViewModel, SheetsCatalogRowModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
        }

        public override bool CanSave()
        {
            // The validation result is mirrored into CanSaveSheetsCatalogRow, and a change notice
            // is raised only when the value actually differs.
            var res = Model.Validate();
            if(res != CanSaveSheetsCatalogRow)
                CanSaveSheetsCatalogRow = res;
            return res;
        }

        public override async Task<bool> SaveAsync()
        {
            // A detached entity is not yet tracked. Adding it to the set marks it Added, so a
            // later save of the parent's context inserts it.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State == EntityState.Detached) 
                SourceInnerEditableListViewModel.DbContext.SheetsCatalogRows.Add(Model.Entity);
            // The Contains check keeps a repeated save from adding the same row to the parent
            // collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            // Records that this dialog committed the row to the parent list.
            HasSaved = true;
            return true;
        }

        /// <summary>
        /// Sets RebateCost to NetPrice × HighestRebate / 100, rounded to 7 decimals away from zero.
        /// For example, a NetPrice of 12.5 with a rebate of 4 gives 0.5. The cost is 0 when Price
        /// or the rebate is 0. The first call runs the rebate query through HighestRebate.
        /// </summary>
        private void _calculateRebateCost()
        {
            if (Price == 0 || HighestRebate == 0)
            {
                Model.RebateCost = 0;
                return;
            }

            Model.RebateCost = Math.Round(NetPrice * HighestRebate / 100, 7, MidpointRounding.AwayFromZero);
        }

    }
}
