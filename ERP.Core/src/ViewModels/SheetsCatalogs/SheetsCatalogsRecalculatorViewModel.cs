/*
 * Lets a user filter sheets catalogs by customer, currency, quality, paper type, flute and a date
 * window, pick some of them, and issue new versions with prices raised by a percentage and
 * rounded. GetCatalogs fills SheetsCatalogs from the shared DbContext. CreateCatalogs then handles
 * every selected entry: it copies the catalog with fresh ids and father links, reprices its latest
 * rows and their formats, and shortens the original so it expires the day before the copy starts.
 * All copies and closings are committed by one SaveChanges call after the loop. When the window
 * loads, the user is asked whether to load only the catalogs whose ids were passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Windows;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.Helpers;
using ERP.Domain.Components;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Resources = ERP.Core.Properties.Resources;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
    public class SheetsCatalogsRecalculatorViewModel : BaseViewModel
    {
        #region Fields

        private CustomersSearchListViewModel _customersSearchListViewModel = null;
        private QualitiesSearchListViewModel _qualitiesSearchListViewModel = null;
        private Dictionary<int,string> _currencyComboItems = null;
        private Dictionary<int,string> _fluteDefinitionsComboItems = null;
        private Dictionary<int,string> _paperTypeComboItems = null;
        private DelegateCommand _getCatalogsCommand = null;
        private DelegateCommand _createCatalogsCommand = null;
        private int? _customerId = null;
        private int? _currencyId = null;
        private int? _paperTypeId = null;
        private int? _fluteId = null;
        private int? _qualityId = null;
        private DateTime? _effectiveDate = DateTime.Now;
        private DateTime? _expirationDate = null;
        private bool _selectAll = false;
        private bool _onlyRowsWithFlute = false;
        private ObservableCollection<SheetsCatalogModel> _sheetsCatalogs = null;
        /// <summary>
        /// Ids that GetCatalogs(true) restricts the query to. The constructor taking a collection
        /// leaves this empty, so in that mode no catalog matches.
        /// </summary>
        private List<int> _sourceListIds;

        #endregion Fields

        #region Properties

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        public QualitiesSearchListViewModel QualitiesSearchListViewModel
        {
            get
            {
                if (_qualitiesSearchListViewModel == null)
                {
                    _qualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window); 
                }

                return _qualitiesSearchListViewModel;
            }
        }

        public Dictionary<int,string> CurrencyComboItems
        {
            get
            {
                if (_currencyComboItems == null)
                {
                    // Built once on first read from non-deleted currencies, keyed by id with text
                    // "Code - Description". Later reads reuse the cached dictionary.
                    using (var currencyModel = new CurrencyModel())
                    {
                        _currencyComboItems = currencyModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _currencyComboItems;
            }
        }

        public Dictionary<int,string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        public Dictionary<int,string> PaperTypeComboItems
        {
            get
            {
                if (_paperTypeComboItems == null)
                {
                    using (var paperTypeModel = new PaperTypeModel())
                    {
                        _paperTypeComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _paperTypeComboItems;
            }
        }

        public DelegateCommand GetCatalogsCommand
        {
            get
            {
                if (_getCatalogsCommand == null)
                {
                    _getCatalogsCommand = new DelegateCommand(param =>
                    {
                        GetCatalogs();
                    },
                    param =>
                    {
                        return CanGetCatalogs();
                    });
                }

                return _getCatalogsCommand;
            }
        }

        public DelegateCommand CreateCatalogsCommand
        {
            get
            {
                if (_createCatalogsCommand == null)
                {
                    _createCatalogsCommand = new DelegateCommand(param =>
                    {
                        CreateCatalogs();
                    },
                    param =>
                    {
                        return CanCreateCatalogs();
                    });
                }

                return _createCatalogsCommand;
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? CurrencyId
        {
            get => _currencyId;
            set
            {
                _currencyId = value;
                NotifyPropertyChanged("CurrencyId");
            }
        }

        public int? PaperTypeId
        {
            get => _paperTypeId;
            set
            {
                _paperTypeId = value;
                NotifyPropertyChanged("PaperTypeId");
            }
        }

        public int? FluteId
        {
            get => _fluteId;
            set
            {
                _fluteId = value;
                NotifyPropertyChanged("FluteId");
            }
        }

        public int? QualityId
        {
            get => _qualityId;
            set
            {
                _qualityId = value;
                NotifyPropertyChanged("QualityId");
            }
        }

        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                // Because && binds tighter than ||, any value is accepted while ExpirationDate is
                // null. Otherwise the value must lie between the current instant and
                // ExpirationDate. With ExpirationDate set to the 10th, a value of the 20th, or any
                // moment already past, is replaced with DateTime.Now.
                if (ExpirationDate != null && value <= ExpirationDate && value >= DateTime.Now || ExpirationDate == null)
                {
                    _effectiveDate = value;
                }

                else
                {
                    _effectiveDate = DateTime.Now;
                }

                NotifyPropertyChanged("EffectiveDate");
            }
        }

        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                // Any value is accepted while EffectiveDate is null. Otherwise a value earlier
                // than EffectiveDate, or null, leaves the field null, so the date filter on
                // expiration is dropped.
                if (EffectiveDate != null && value >= EffectiveDate || EffectiveDate == null)
                {
                    _expirationDate = value;
                }

                else
                {
                    _expirationDate = null;
                }

                NotifyPropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// Percentage added to each repriced price: 5 gives a coefficient of 1 + 5/100 = 1.05.
        /// These four settings raise no change notification.
        /// </summary>
        public decimal IncrementPercentage { get; set; }
        /// <summary>
        /// Decimal places passed to Math.Round. They apply to the price after it is scaled by the
        /// conversion coefficient, not to the stored price.
        /// </summary>
        public int DecimalRound { get; set; } = 4;
        public DateTime NewEffectiveDate { get; set; } = DateTime.Now;
        public DateTime NewExpirationDate { get; set; } = DateTime.Now.AddYears(1);

        /// <summary>
        /// A new dictionary is built on every read, keyed by the DecimalRoundType values that
        /// _createNewSheetsCatalogAndCloseOriginal compares SelectedRoundType against.
        /// </summary>
        public Dictionary<int, string> RoundTypes 
        {
            get
            {
                return new Dictionary<int, string>()
                {
                    {(int)DecimalRoundType.UpperRounding, Resources.SheetsCatalogs_RoundTypes_UpperRounding},
                    {(int)DecimalRoundType.LowerRounding, Resources.SheetsCatalogs_RoundTypes_LowerRounding},
                    {(int)DecimalRoundType.MathematicalRounding, Resources.SheetsCatalogs_RoundTypes_MathematicalRounding}
                };
            }
        }

        private int? _selectedRoundType = (int)DecimalRoundType.MathematicalRounding;
        public int? SelectedRoundType
        {
            get => _selectedRoundType;
            set
            {
                _selectedRoundType = value;
                NotifyPropertyChanged("SelectedRoundType");
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                // Pushes the flag onto the rows currently listed. Rows loaded afterwards keep
                // their own IsSelected.
                _setIsSelectedToAll();
                NotifyPropertyChanged("SelectAll");
            }
        }

        public bool OnlyRowsWithFlute
        {
            get => _onlyRowsWithFlute;
            set
            {
                _onlyRowsWithFlute = value;
                NotifyPropertyChanged("OnlyRowsWithFlute");
            }
        }

        public ObservableCollection<SheetsCatalogModel> SheetsCatalogs
        {
            get
            {
                if (_sheetsCatalogs == null)
                {
                    _sheetsCatalogs = new ObservableCollection<SheetsCatalogModel>();
                }

                return _sheetsCatalogs;
            }
            set
            {
                _sheetsCatalogs = value;
                NotifyPropertyChanged("SheetsCatalogs");
            }
        }
        #endregion Properties

        /// <summary>
        /// Shows an existing list of catalogs. Because _sourceListIds stays empty, answering Yes on
        /// load clears that list and finds nothing.
        /// </summary>
        public SheetsCatalogsRecalculatorViewModel(ObservableCollection<SheetsCatalogModel> sheetsCatalogModel, ErpDatabaseContainer dbContext) : base(true)
        {
            _sourceListIds = new List<int>();
            SheetsCatalogs = sheetsCatalogModel;
            DbContext = dbContext; 
        }


        /// <summary>
        /// Starts with an empty list. The given ids are used only when GetCatalogs is called with
        /// loadSourceListIds set to true.
        /// </summary>
        public SheetsCatalogsRecalculatorViewModel(List<int> sourceListIds, ErpDatabaseContainer dbContext) : base(true)
        {
            _sourceListIds = sourceListIds;
            DbContext = dbContext; 
        }

        public override async void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            var settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                NegativeButtonText = Resources.Default_Actions_No_Button_Text
            };


            // The dialog is awaited, so the catalogs load only after the user answers, and only on
            // the affirmative button.
            var result = await DialogManager.ShowMessageAsync((MetroWindow)Window, Resources.Default_Messages_Warning_Label, Resources.Entities_SalesCatalogRows_LoadSalesCatalogRowsFromUnderlyingList_Label, MessageDialogStyle.AffirmativeAndNegative, settings);

            if (result == MessageDialogResult.Affirmative)
            {
                GetCatalogs(true);
            }
        }

        /// <summary>
        /// Always true, so the load command is never disabled.
        /// </summary>
        public bool CanGetCatalogs()
        {
            return true;
        }

        public async void GetCatalogs(bool loadSourceListIds = false)
        {
            // Cleared before the query is awaited, so the list is empty while the database runs.
            SheetsCatalogs.Clear();

            // Each filter pair reads "matches and is set, or is unset", so a null filter switches
            // that criterion off. PaperTypeId matches a catalog whose non-deleted rows have a
            // quality using that paper in any of its seven layers. The date pair keeps catalogs
            // whose span covers the chosen window: starting on or before EffectiveDate and ending
            // on or after ExpirationDate.
            var entities = await DbContext.SheetsCatalogs
                .Include(nameof(Customer))
                .Include(nameof(Currency))
                .Include("SheetsCatalogRows.SheetsCatalogRowFormats")
                .Where(x => !x.IsDeleted
                    && (!loadSourceListIds || (loadSourceListIds && _sourceListIds.Contains(x.Id)))
                    && (x.CustomerId == CustomerId && CustomerId != null || CustomerId == null)
                    && (x.CurrencyId == CurrencyId && CurrencyId != null || CurrencyId == null)
                    && (x.SheetsCatalogRows.Any(y => !y.IsDeleted && y.QualityId == QualityId) && QualityId != null || QualityId == null)
                    && (x.SheetsCatalogRows.Any(y => !y.IsDeleted && ((y.Quality.OuterlinerId != null && y.Quality.OuterlinerId == PaperTypeId)
                        || (y.Quality.Flute1Id != null && y.Quality.Flute1Id == PaperTypeId)
                        || (y.Quality.Innerliner1Id != null && y.Quality.Innerliner1Id == PaperTypeId)
                        || (y.Quality.Flute2Id != null && y.Quality.Flute2Id == PaperTypeId)
                        || (y.Quality.Innerliner2Id != null && y.Quality.Innerliner2Id == PaperTypeId)
                        || (y.Quality.Flute3Id != null && y.Quality.Flute3Id == PaperTypeId)
                        || (y.Quality.Innerliner3Id != null && y.Quality.Innerliner3Id == PaperTypeId)) && PaperTypeId != null)
                        || PaperTypeId == null)
                    && (x.SheetsCatalogRows.Any(y => !y.IsDeleted && y.Quality.FluteId == FluteId) && FluteId != null || FluteId == null)
                    && (x.EffectiveDate <= EffectiveDate && EffectiveDate != null || EffectiveDate == null)
                    && (x.ExpirationDate >= ExpirationDate && ExpirationDate != null || ExpirationDate == null)
                ).ToListAsync();

            foreach (var entity in entities)
            {
                SheetsCatalogs.Add(new SheetsCatalogModel(entity));
            }
        }

        public bool CanCreateCatalogs()
        {
            return true;
        }

        /// <summary>
        /// Reprices and closes every selected catalog on a background task behind an indeterminate,
        /// non-cancelable progress dialog. It then empties the list, so the user must reload to see
        /// the result.
        /// </summary>
        public async void CreateCatalogs()
        {
            var loader = await DialogManager.ShowProgressAsync((MetroWindow)this.Window, string.Empty, string.Empty, isCancelable: false);
            loader.SetIndeterminate();

            await Task.Run(() =>
            {
                // A snapshot of the selected entries is taken with ToList, so the loop does not
                // enumerate the live collection while it works.
                foreach (var sheetsCatalogModel in SheetsCatalogs.Where(x => x.IsSelected).ToList())
                {
                    _createNewSheetsCatalogAndCloseOriginal(sheetsCatalogModel);
                }

                // One SaveChanges commits the new catalogs and the shortened originals together,
                // after all of them are prepared.
                DbContext.SaveChanges();
            });

            await loader.CloseAsync();

            SheetsCatalogs.Clear();
            // Resetting SelectAll here touches no rows, because the list was just cleared.
            SelectAll = false;
        }


        #region Private Methods

        private void _setIsSelectedToAll()
        {
            foreach (var sheetsCatalogModel in SheetsCatalogs)
            {
                sheetsCatalogModel.IsSelected = SelectAll;
            }
        }

        /// <summary>
        /// Keeps only the newest version of each row by removing every row whose Id appears as
        /// another row's FatherSheetsCatalogRowId. For the chain 5 → 8 → 9, rows 5 and 8 are
        /// removed and 9 stays. The ToList snapshot allows removal while iterating.
        /// </summary>
        private void _getLastRows(ObservableCollection<SheetsCatalogRow> rows)
        {
            foreach (var item in rows.ToList())
            {
                if (rows.Select(x => x.FatherSheetsCatalogRowId).Contains(item.Id))
                {
                    rows.Remove(item);
                }
            }
        }

        private void _createNewSheetsCatalogAndCloseOriginal(SheetsCatalogModel oldSheetsCatalogModel)
        {
            // Loaded with AsNoTracking, so changing ids on this graph does not alter the tracked
            // original. Adding it later inserts it as new rows.
            var entity = DbContext.SheetsCatalogs.Include("SheetsCatalogRows.Quality").Include("SheetsCatalogRows.SheetsCatalogRowFormats").Where(x => x.Id == oldSheetsCatalogModel.Entity.Id).AsNoTracking().First();
            var newSheetsCatalogModel = new SheetsCatalogModel(entity);
            // The father link must be taken before Id is zeroed, or the copy would point at 0.
            newSheetsCatalogModel.Entity.FatherSheetsCatalogId = newSheetsCatalogModel.Entity.Id;
            newSheetsCatalogModel.Entity.Id = 0;
            newSheetsCatalogModel.Entity.EffectiveDate = NewEffectiveDate;
            newSheetsCatalogModel.Entity.ExpirationDate = NewExpirationDate;

            decimal incrementCoefficient = 1 + IncrementPercentage / 100;
            // Prices are multiplied by this integer setting before rounding and divided by it
            // afterwards, so DecimalRound applies to the scaled price.
            decimal convertionCoefficient = (decimal)AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

            // Only leaf rows are copied, so older row versions are not carried into the new
            // catalog.
            _getLastRows(newSheetsCatalogModel.Entity.SheetsCatalogRows);

            foreach (var sheetsCatalogRow in newSheetsCatalogModel.Entity.SheetsCatalogRows)
            {
                sheetsCatalogRow.FatherSheetsCatalogRowId = sheetsCatalogRow.Id;
                sheetsCatalogRow.Id = 0;
                sheetsCatalogRow.SheetsCatalogId = 0;
                sheetsCatalogRow.EffectiveDate = NewEffectiveDate;
                sheetsCatalogRow.ExpirationDate = NewExpirationDate;


                // With OnlyRowsWithFlute, rows whose quality has another flute are still copied
                // with fresh ids and dates but keep their old prices.
                if (!OnlyRowsWithFlute || (OnlyRowsWithFlute && sheetsCatalogRow.Quality.FluteId == FluteId))
                {
                    // Example: with Price 1.2345, a 5 percent increase, coefficient 1000 and
                    // DecimalRound 0, 1296.225 rounds to 1296 and Price becomes 1.296.
                    decimal calculatedPrice = sheetsCatalogRow.Price * incrementCoefficient * convertionCoefficient;

                    // On a midpoint such as 2.5 at 0 places, UpperRounding gives 3 and
                    // LowerRounding gives 2. A SelectedRoundType of null or any other value skips
                    // rounding.
                    if (SelectedRoundType == (int)DecimalRoundType.UpperRounding)
                    {
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound, MidpointRounding.AwayFromZero);
                    }

                    if (SelectedRoundType == (int)DecimalRoundType.LowerRounding)
                    {
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound, MidpointRounding.ToEven);
                    }

                    if (SelectedRoundType == (int)DecimalRoundType.MathematicalRounding)
                    {
                        // Math.Round without a mode rounds midpoints to even, so this matches the
                        // LowerRounding branch.
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound);
                    }

                    sheetsCatalogRow.Price = calculatedPrice / convertionCoefficient;
                    // NetPrice and RebateCost are recomputed from the new Price, keeping the row's
                    // existing Discount.
                    sheetsCatalogRow.NetPrice = sheetsCatalogRow.Price + sheetsCatalogRow.Discount;
                    sheetsCatalogRow.RebateCost = SheetsCatalogRowHelper.CalculateRebateCost(sheetsCatalogRow.NetPrice, newSheetsCatalogModel.Entity.CustomerId, DbContext);
                }
                

                foreach (var sheetsCatalogRowFormat in sheetsCatalogRow.SheetsCatalogRowFormats)
                {
                    // Ids and the father link are reset before the flute check, so skipped formats
                    // are still copied, with their old prices.
                    sheetsCatalogRowFormat.FatherSheetsCatalogRowFormatId = sheetsCatalogRowFormat.Id;
                    sheetsCatalogRowFormat.Id = 0;
                    sheetsCatalogRowFormat.SheetsCatalogRowId = 0;

                    if (OnlyRowsWithFlute && sheetsCatalogRow.Quality.FluteId != FluteId)
                    {
                        continue;
                    }

                    decimal calculatedPrice = sheetsCatalogRowFormat.Price * incrementCoefficient * convertionCoefficient;

                    if (SelectedRoundType == (int)DecimalRoundType.UpperRounding)
                    {
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound, MidpointRounding.AwayFromZero);
                    }

                    if (SelectedRoundType == (int)DecimalRoundType.LowerRounding)
                    {
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound, MidpointRounding.ToEven);
                    }

                    if (SelectedRoundType == (int)DecimalRoundType.MathematicalRounding)
                    {
                        calculatedPrice = Math.Round(calculatedPrice, DecimalRound);
                    }

                    sheetsCatalogRowFormat.Price = calculatedPrice / convertionCoefficient;
                    sheetsCatalogRowFormat.NetPrice = sheetsCatalogRowFormat.Price + sheetsCatalogRowFormat.Discount;
                    sheetsCatalogRowFormat.RebateCost = SheetsCatalogRowHelper.CalculateRebateCost(sheetsCatalogRowFormat.NetPrice, newSheetsCatalogModel.Entity.CustomerId, DbContext);
                }

                // Cleared after its last use, the flute check above. Adding the untracked graph
                // would otherwise treat the Quality as a new entity. The QualityId key stays on
                // the row.
                sheetsCatalogRow.Quality = null;
            }

            DbContext.SheetsCatalogs.Add(newSheetsCatalogModel.Entity);
            newSheetsCatalogModel.Save(DbContext);

            
            // The original ends the day before the new catalog starts. For example, a new start on
            // the 10th gives an end on the 9th. If the original started on the 20th, the end is
            // raised to the 20th so it never precedes the start.
            oldSheetsCatalogModel.Entity.ExpirationDate = NewEffectiveDate.AddDays(-1);

            // These changes reach the database through the final SaveChanges when the entity is
            // tracked by this DbContext, as entities loaded by GetCatalogs are.
            if (oldSheetsCatalogModel.Entity.ExpirationDate < oldSheetsCatalogModel.Entity.EffectiveDate)
            {
                oldSheetsCatalogModel.Entity.ExpirationDate = oldSheetsCatalogModel.Entity.EffectiveDate;
            }
            

            // Same leaf test as _getLastRows, but deleted rows are left untouched here.
            var fatherList = oldSheetsCatalogModel.Entity.SheetsCatalogRows.Select(x => x.FatherSheetsCatalogRowId).ToList();

            foreach (var item in oldSheetsCatalogModel.Entity.SheetsCatalogRows.Where(x => !x.IsDeleted && !fatherList.Contains(x.Id)))
            {
                item.ExpirationDate = NewEffectiveDate.AddDays(-1);

                if (item.ExpirationDate < item.EffectiveDate)
                {
                    item.ExpirationDate = item.EffectiveDate;
                }
            }
        }

        #endregion Private Methods

        #region Event Handler

        /// <summary>
        /// On each validation tick, WPF is asked to re-query CreateCatalogsCommand's CanExecute.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateCatalogsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Overridden with an empty body, so this view model takes no action when the culture
        /// changes.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion Event Handler
    }
}
