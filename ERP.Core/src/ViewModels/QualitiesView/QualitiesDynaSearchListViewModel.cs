/*
 * The view model runs a searchable list of quality records. It opens add, view and edit windows
 * for them, and it marks each listed item with ECT, grammage and price stop-light flags when a
 * comparison quality is chosen. Setting CompareQualityItem copies that item's ECT and total
 * grammage into a filter view model. The filter is created on first use with BuildList as its
 * callback, and AfterBuildList then compares each loaded item with the chosen quality. An
 * application setting picks the price basis: either a catalog cost for a 1000 by 1000 sheet, or a
 * sum of paper-layer prices from _getCurrentPrice. _getCurrentPrice uses the flute definitions
 * from _getFlutesAsync to weigh its fluting layers.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Qualities.CorrugatedSheet;
using ERP.Core.UserControls.QualitiesView;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.QualitiesView
{
    public class QualitiesDynaSearchListViewModel : BaseDynaSearchListViewModel<QualityDynaSearchItem>
    {
        /// <summary>
        /// The quality that listed items are measured against; while it is null AfterBuildList does
        /// no comparison.
        /// </summary>
        private QualityDynaSearchItem _compareQualityItem;
        private QualitiesDynaSearchFilterViewModel _filterViewModel;

        public QualityDynaSearchItem CompareQualityItem
        {
            get => _compareQualityItem;
            set
            {
                _compareQualityItem = value;
                NotifyPropertyChanged(nameof(CompareQualityItem));

                // Filter values are copied only for a non-null item, so clearing the comparison
                // leaves the last ECT and grammage filters in place.
                if (_compareQualityItem != null)
                {
                    (FilterViewModel as QualitiesDynaSearchFilterViewModel).EctToFilter = _compareQualityItem.Ect;
                    (FilterViewModel as QualitiesDynaSearchFilterViewModel).Grammage = _compareQualityItem.TotalGrammage;
                }
            }
        }

        public override BaseDynaSearchFilterViewModel<QualityDynaSearchItem> FilterViewModel
        {
            get
            {
                // Created once with BuildList as its callback and reused on every later access;
                // the casts in CompareQualityItem depend on this being a
                // QualitiesDynaSearchFilterViewModel.
                if (_filterViewModel == null) _filterViewModel = new QualitiesDynaSearchFilterViewModel(BuildList);

                return _filterViewModel;
            }
        }

        public override List<string> MenuItems => new List<string> { typeof(QualitiesViewList).FullName };

        public QualitiesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
            // Both constructors add this include, so supplier rows are loaded whichever overload
            // is used.
            DefaultIncludes.Add("QualitySupplierDynaSearchItems");
        }

        public QualitiesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
            DefaultIncludes.Add("QualitySupplierDynaSearchItems");
        }

        public override void Add(object param)
        {
            // Starts from a new, empty Quality; when the add window closes, the id of its entity
            // is passed to AfterAdd and then selected in the list.
            using var qualityModel = new Models.QualityModel(new Quality());

            WindowsManager.OpenWindow(
                new AddWindow(new CorrugatedSheetQualityAdd(null, qualityModel))
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = System.Windows.WindowState.Maximized
                },
                "Qualities.QualityAdd.Title.Label",
                onClosed: () =>
                {
                    AfterAdd?.Invoke(qualityModel.Entity.Id);
                    SetSelectedModel(qualityModel.Entity.Id);
                });
        }

        public override void View(QualityDynaSearchItem searchItem)
        {
            // The stored QualityType value chooses which kind of view window is built for the
            // item's id.
            WindowsManager.OpenWindow(
                QualitiesViewListViewModel.GetViewWindow((QualityType)searchItem.QualityType, searchItem.Id),
                "Qualities.QualityView.Title.Label");
        }

        public override void Edit(QualityDynaSearchItem searchItem)
        {
            WindowsManager.OpenWindow(
                QualitiesViewListViewModel.GetEditWindow((QualityType)searchItem.QualityType, searchItem.Id),
                "Qualities.QualityEdit.Title.Label");
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            return new DynaSearchListWindow(new QualitiesDynaSearchList() { DataContext = this });
        }

        /// <summary>
        /// Empty override: the base initialization is not run from here and
        /// shouldLoadAdvancedFilters has no effect.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        public override async Task AfterBuildList()
        {
            // Without a comparison quality every item keeps whatever flag values it already had.
            if (CompareQualityItem != null)
            {
                // The four settings are read once per list build, not once per item.
                var shouldSeeGrammageStopLight =
                    AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSeeGrammageStopLight");
                var shouldSeeEctStopLight = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSeeEctStopLight");
                var shouldSeePriceStopLight =
                    AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSeePriceStopLight");
                var shouldUseFinalCostPaperTypeCost =
                    AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseFinalCostPaperTypeCost");

                // One context serves the compare item and every listed item in this pass, and it
                // is disposed when the method ends.
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                decimal compareItemCost;
                // The compare item is costed once, with the same method later used for each item,
                // so the two prices are on the same basis.
                if (shouldUseFinalCostPaperTypeCost)
                {
                    compareItemCost = await _getCurrentPrice(CompareQualityItem, dbContext);
                }
                else
                {
                    // Every quality is costed as one 1000 by 1000 sheet at cost A, valid today, so
                    // only the quality differs between the compared prices.
                    compareItemCost = await Models.PaperTypeCatalogModel.CalulateCostAsync(
                       qualityId: CompareQualityItem.Id,
                       quantity: 1,
                       sheetWidth: 1000,
                       sheetLength: 1000,
                       costId: Models.CostModel.CostAId,
                       dbContext: dbContext,
                       effectiveDate: DateTime.Today,
                       expirationDate: DateTime.Today);
                }

                // Items are handled one after another; each item's cost lookup is awaited before
                // the next item starts.
                foreach (var item in ItemsCollection)
                {
                    if (shouldSeeEctStopLight)
                    {
                        // True when the item's ECT is at least the compare item's; for example,
                        // with 5.0 for the compare item and 5.2 for the item, the flag is true.
                        // When the setting is off, the flag is not recomputed.
                        item.ShouldSeeEctStopLight = CompareQualityItem != null &&
                                                     item.Ect >= CompareQualityItem.Ect;
                    }

                    if (shouldSeeGrammageStopLight)
                    {
                        // True when the item is as light as or lighter than the compare item in
                        // total grammage.
                        item.ShouldSeeGrammageStopLight = CompareQualityItem != null &&
                                                          item.TotalGrammage <= CompareQualityItem.TotalGrammage;
                    }

                    if (shouldSeePriceStopLight)
                    {
                        if (shouldUseFinalCostPaperTypeCost)
                        {
                            var itemCost = await _getCurrentPrice(item, dbContext);
                            // True when the item costs no more than the compare item on the same
                            // final-cost basis.
                            item.ShouldSeePriceStopLight = CompareQualityItem != null &&
                                                           itemCost <= compareItemCost;
                        }
                        else
                        {
                            var itemCost = await Models.PaperTypeCatalogModel.CalulateCostAsync(
                                qualityId: item.Id,
                                quantity: 1,
                                sheetWidth: 1000,
                                sheetLength: 1000,
                                costId: Models.CostModel.CostAId,
                                dbContext: dbContext,
                                effectiveDate: DateTime.Today,
                                expirationDate: DateTime.Today);
                            item.ShouldSeePriceStopLight = CompareQualityItem != null &&
                                                           itemCost <= compareItemCost;
                        }
                    }

                    // Change notices for all three flags are raised on the current thread's
                    // dispatcher, including flags this pass left unchanged, so bindings reread
                    // them.
                    Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                    {
                        item.NotifyPropertyChanged(nameof(item.ShouldSeeEctStopLight));
                        item.NotifyPropertyChanged(nameof(item.ShouldSeeGrammageStopLight));
                        item.NotifyPropertyChanged(nameof(item.ShouldSeePriceStopLight));
                    }));
                }
            }
        }

        /// <summary>
        /// The price is the paper type's final value multiplied by kilograms; for example, a final
        /// value of 0.8 and 0.15 kg give 0.12.
        /// </summary>
        private async Task<decimal> _getSinglePaperPrice(int paperTypeId, decimal totalKg)
        {
            var paperTypeFinalValue = await Models.PaperTypeModel.GetFinalValueAsync(paperTypeId);
            return paperTypeFinalValue * totalKg;
        }

        /// <summary>
        /// Adds up a price for each paper layer the quality has. Liners use grammage / 1000 as
        /// kilograms. Flutes first multiply grammage by the take-up factor in their flute slot. For
        /// example, a 150 outer liner gives 0.15 kg, and a 120 flute with take-up 1.4 gives 168 /
        /// 1000 = 0.168 kg.
        /// </summary>
        private async Task<decimal> _getCurrentPrice(QualityDynaSearchItem qualityDynaSearchItem,ErpDatabaseContainer dbContext)
        {
            decimal currentPrice = 0;

            // The array always has three slots, and any of them may be null.
            var flutes = await _getFlutesAsync(qualityDynaSearchItem);

            if (qualityDynaSearchItem.OuterlinerId != null)
            {
                // If no paper type matches, FirstOrDefaultAsync yields zero grammage, so this
                // layer's weight is zero.
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.OuterlinerId.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                var paperKilograms = paperGrammage / 1000m;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.OuterlinerId.Value, paperKilograms);

                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Flute1Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Flute1Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                // The ?? applies to the whole product, so a null flute slot makes the weight 0
                // rather than failing; for example, 120 * 1.4 = 168 becomes 0.168 kg.
                var paperTakeupFactor = paperGrammage * flutes[0]?.TakeUpFactor ?? 0;
                var paperKilograms = paperTakeupFactor / 1000;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Flute1Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Flute2Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Flute2Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                // The second flute layer reads slot 1 of the flute array.
                var paperTakeupFactor = paperGrammage * flutes[1]?.TakeUpFactor ?? 0;

                var paperKilograms = paperTakeupFactor / 1000;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Flute2Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Flute3Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Flute3Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                // The third flute layer reads slot 2 of the flute array.
                var paperTakeupFactor = paperGrammage * flutes[2]?.TakeUpFactor ?? 0;

                var paperKilograms = paperTakeupFactor / 1000;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Flute3Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Innerliner1Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Innerliner1Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                // Inner liners are priced like the outer liner, by plain grammage with no take-up
                // factor.
                var paperKilograms = paperGrammage / 1000m;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Innerliner1Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Innerliner2Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Innerliner2Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                var paperKilograms = paperGrammage / 1000m;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Innerliner2Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            if (qualityDynaSearchItem.Innerliner3Id != null)
            {
                var paperGrammage = await dbContext.PaperTypes
                    .Where(x => x.Id == qualityDynaSearchItem.Innerliner3Id.Value)
                    .AsNoTracking()
                    .Select(x => x.ActualGrammage)
                    .FirstOrDefaultAsync();

                var paperKilograms = paperGrammage / 1000m;

                var paperPrice = await _getSinglePaperPrice(qualityDynaSearchItem.Innerliner3Id.Value, paperKilograms);
                currentPrice += paperPrice;
            }

            return currentPrice;
        }

        /// <summary>
        /// Splits the code of the quality's flute definition into single characters and resolves
        /// each character to its own flute definition, filling at most three slots.
        /// </summary>
        private async Task<FluteDefinition[]> _getFlutesAsync(QualityDynaSearchItem qualityDynaSearchItem)
        {
            var flutes = new FluteDefinition[3];

            if (qualityDynaSearchItem.FluteId != null)
            {
                // This lookup uses a separate context from the one the caller passes to
                // _getCurrentPrice.
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var flute = await dbContext.FluteDefinitions.AsNoTracking().FirstOrDefaultAsync(x => x.Id == qualityDynaSearchItem.FluteId);

                var types = flute.Code.ToCharArray();

                    // Only the first three characters of the code are used; any further characters
                    // are ignored.
                    for (int i = 0; i < types.Length && i < 3 ; i++)
                    {
                        var type = types[i].ToString();
                        // A non-deleted definition with this one-letter code is preferred; the
                        // next query falls back to any definition with that code, deleted or not.
                        var dbFlute = await dbContext.FluteDefinitions.AsNoTracking().FirstOrDefaultAsync(x => x.Code == type && !x.IsDeleted);

                        if (dbFlute == null)
                        {
                            dbFlute = await dbContext.FluteDefinitions.AsNoTracking().FirstOrDefaultAsync(x => x.Code == type);
                        }

                        if (dbFlute != null)
                        {
                            // A single-letter code goes into the slot given by its 1-based
                            // Position, so a flute with Position 2 lands at index 1 and is read
                            // for Flute2Id. Longer codes fill slots in character order: "BC" puts
                            // B at index 0 and C at index 1.
                            if (types.Length == 1)
                            {
                                flutes[dbFlute.Position - 1] = dbFlute;
                            }
                            else
                            {
                                flutes[i] = dbFlute;
                            }
                        }
                    }
            }

            // Slots left unfilled stay null, and the caller then counts those flute layers as zero
            // weight.
            return flutes;
        }
    }
}
