/*
 * Turns a customer's bills of materials into sales catalogue rows priced by estimate. Setting
 * CustomerId reloads that customer's BOMs. The lot commands keep Lots and their grid columns in
 * step through the column action. Generate makes estimates for the selected BOMs over the current
 * lots. Save ends the customer's overlapping rows, adds the new ones in a single SaveChanges and
 * closes the window. Lots and BOM wrappers are shared by every step, so Generate must run before
 * Save has anything to store.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SalesCatalogRowsView
{
    /// <summary>
    /// Builds a customer's catalogue rows from estimates: the user picks lot quantities (one grid
    /// column each) and the customer's BOMs, an estimate is made for every BOM and lot, and saving
    /// stores one catalogue row per BOM with a lot per estimate at its gross price per unit.
    /// </summary>
    public class SalesCatalogRowsBuilderViewModel : BaseViewModel
    {
        /// <summary>
        /// Called with a lot both when it is added and when it is removed; it may be null, so every
        /// call is null-conditional.
        /// </summary>
        private readonly Action<EstimateLotWrapper> _manageDataGridColumn;

        /// <summary>
        /// Lots keep the order they were added in; AddLotCommand only allows positive quantities
        /// that are not already present, so the quantities stay distinct.
        /// </summary>
        public ObservableCollection<EstimateLotWrapper> Lots { get; } = new ObservableCollection<EstimateLotWrapper>();

        public ObservableCollection<BomItemWrapper> Boms { get; } = new ObservableCollection<BomItemWrapper>();

        private decimal _lotQuantity;
        public decimal LotQuantity
        {
            get => _lotQuantity;
            set
            {
                _lotQuantity = value;
                NotifyPropertyChanged(nameof(LotQuantity));
                // The add command's can-execute reads LotQuantity, so the button must be
                // re-evaluated on every change.
                AddLotCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _showDefaultCurrency = true;
        public bool ShowDefaultCurrency
        {
            get => _showDefaultCurrency;
            set
            {
                _showDefaultCurrency = value;
                NotifyPropertyChanged(nameof(ShowDefaultCurrency));
            }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
                // The load is not awaited: the setter returns before the BOM list is filled, and a
                // null id leaves the list empty.
                _ = LoadBoms();
            }
        }

        private DateTime _effectiveDate = DateTime.Today;
        public DateTime EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        private DateTime _expirationDate = DateTime.Today.AddYears(1);
        public DateTime ExpirationDate
        {
            get => _expirationDate;
            set
            {
                _expirationDate = value;
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        private DelegateCommand _addLotCommand;
        /// <summary>
        /// Example: with lots 100 and 500, a quantity of 500 or 0 disables the command and 250
        /// enables it.
        /// </summary>
        public DelegateCommand AddLotCommand => _addLotCommand ??= new DelegateCommand(param => AddLot(), param => LotQuantity > 0 && !Lots.Any(x => x.Quantity == LotQuantity));

        private DelegateCommand _removeLotCommand;
        public DelegateCommand RemoveLotCommand => _removeLotCommand ??= new DelegateCommand(param => RemoveLot(param as EstimateLotWrapper), param => param is EstimateLotWrapper);

        private DelegateCommand _generateCommand;
        public DelegateCommand GenerateCommand => _generateCommand ??= new DelegateCommand(async param => await Generate(), param => Lots.Any() && Boms.Any(x => x.IsSelected));

        private DelegateCommand _saveCommand;
        /// <summary>
        /// Save needs a customer and a selected BOM that has estimates; BOMs without a product are
        /// also skipped inside Save.
        /// </summary>
        public DelegateCommand SaveCommand => _saveCommand ??= new DelegateCommand(async param => await Save(), param => CustomerId.HasValue && Boms.Any(x => x.IsSelected && x.Estimates.Any()));

        public SalesCatalogRowsBuilderViewModel(Action<EstimateLotWrapper> manageDataGridColumn) : base(true)
        {
            _manageDataGridColumn = manageDataGridColumn;
        }

        private void AddLot()
        {
            var lot = new EstimateLotWrapper { Quantity = LotQuantity };
            Lots.Add(lot);
            // The grid gets a column for the new lot.
            _manageDataGridColumn?.Invoke(lot);
        }

        private void RemoveLot(EstimateLotWrapper lot)
        {
            // A lot that is not in the list returns early, so the toggling action is never called
            // for it and cannot add a stray column.
            if (lot == null || !Lots.Remove(lot)) return;
            // The column action toggles: for a lot already shown it removes the column.
            _manageDataGridColumn?.Invoke(lot);
        }

        private async Task LoadBoms()
        {
            // The previous customer's BOMs are cleared first, even when the new id is null.
            Boms.Clear();
            if (!CustomerId.HasValue) return;
            List<BomItem> bomItems;
            // A short-lived views context reads the list without tracking and is disposed before
            // the wrappers are built.
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                bomItems = await viewsDbContext.BomsEditableList.AsNoTracking()
                    .Where(x => x.CustomerId == CustomerId.Value)
                    .ToListAsync();
            }
            foreach (BomItem bomItem in bomItems)
            {
                Boms.Add(new BomItemWrapper(bomItem));
            }
        }

        public async Task Generate()
        {
            // The lots are copied once, so every BOM in this run is estimated over the same
            // quantities.
            var lots = Lots.ToList();
            foreach (BomItemWrapper bom in Boms.Where(x => x.IsSelected).ToList())
            {
                bom.IsPreparing = true;
                // Estimates from an earlier run are dropped, so they cannot mix with lots that
                // have since been removed or added.
                bom.Estimates.Clear();
                // A BOM's estimate hub is set up on first use only and is reused by later runs.
                if (bom.EstimateHub == null)
                {
                    await bom.Init();
                }
                await bom.Generate(lots);
                bom.IsPreparing = false;
            }
        }

        public async Task Save()
        {
            // One timestamp is shared by every row and lot this save creates.
            DateTime now = DateTime.Now;
            // The default currency is read once for all rows; with none, CurrencyId stays null.
            int? currencyId = CurrencyModel.GetDefaultCurrency()?.Id;
            // Each qualifying BOM yields one catalogue row. Example: lots 100 and 500 give a row
            // with two lots, each priced at its estimate's gross price per unit.
            foreach (BomItemWrapper bom in Boms.Where(x => x.IsSelected && x.Estimates.Any() && x.BomItem.ProductId.HasValue))
            {
                int productId = bom.BomItem.ProductId.Value;
                // As the importer does: the customer's rows of the product in force end the day
                // before the new prices start.
                foreach (SalesCatalogRow existingRow in DbContext.SalesCatalogRows.Where(x => !x.IsDeleted && x.CustomerId == CustomerId.Value && x.ProductId == productId && x.ExpirationDate >= EffectiveDate))
                {
                    existingRow.ExpirationDate = EffectiveDate.AddDays(-1);
                }

                var salesCatalogRow = new SalesCatalogRow
                {
                    CustomerId = CustomerId.Value,
                    ProductId = productId,
                    CurrencyId = currencyId,
                    EffectiveDate = EffectiveDate,
                    ExpirationDate = ExpirationDate,
                    IsDeleted = false,
                    CreatedAt = now,
                    UpdatedAt = now
                };
                // Estimates without a gross amount detail are left out, so a row can hold fewer
                // lots than the grid has columns.
                foreach (var estimate in bom.Estimates.Where(x => x.GrossAmountEstimateDetail != null))
                {
                    salesCatalogRow.SalesCatalogRowLots.Add(new SalesCatalogRowLot
                    {
                        Quantity = estimate.Params.Quantity,
                        Price = estimate.GrossAmountEstimateDetail.PricePerUnit,
                        IsDeleted = false,
                        CreatedAt = now,
                        UpdatedAt = now
                    });
                }
                DbContext.SalesCatalogRows.Add(salesCatalogRow);
            }
            // The endings and new rows are all written in one call, and the window closes only
            // after that call completes.
            await DbContext.SaveChangesAsync();
            ((System.Windows.Window)Window)?.Close();
        }
    }
}
