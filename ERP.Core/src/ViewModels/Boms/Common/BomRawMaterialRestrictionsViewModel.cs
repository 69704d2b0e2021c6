/*
 * Builds and edits the list of supplier rows that may provide a bill of materials' production
 * quality, and writes the user's choices back into the bill's restriction collection. Initialize
 * clears the list, raises IsLoading, and calls the loader, which collects rows from three sources
 * in order: current catalog prices per supplier, quality suppliers that yielded no catalog row,
 * and leftover restrictions already on the bill. Each row carries a restriction object from
 * _getOrAddBomRawMaterialRestriction, and its IsEnabled starts true only when no matching
 * restriction exists yet. Save then compares every row's IsEnabled with the bill's current
 * restrictions, marking restrictions deleted or adding new ones, and closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels.Boms.Common
{
    public class BomRawMaterialRestrictionsViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;
        /// <summary>
        /// The command is created lazily on first access, and CanSave lets it run at any time.
        /// </summary>
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(param => Save(), param => CanSave()));

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily, so after Initialize sets the backing field to null the next read
        /// supplies a fresh source and token.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private ObservableCollection<BomRawMaterialRestrictionWrapper> _bomRawMaterialRestrictionWrappers;
        /// <summary>
        /// Created lazily; Initialize clears and refills this same instance instead of replacing
        /// it, so bound views keep one collection.
        /// </summary>
        public ObservableCollection<BomRawMaterialRestrictionWrapper> BomRawMaterialRestrictionWrappers
        {
            get
            {
                if (_bomRawMaterialRestrictionWrappers == null)
                {
                    _bomRawMaterialRestrictionWrappers = new ObservableCollection<BomRawMaterialRestrictionWrapper>();
                }

                return _bomRawMaterialRestrictionWrappers;
            }
        }

        public Bom Bom { get; set; }

        private CancellationToken _currentCancellationToken = CancellationToken.None;

        /// <summary>
        /// Initialize is started without awaiting, so the constructor returns while rows are still
        /// loading.
        /// </summary>
        public BomRawMaterialRestrictionsViewModel(Bom bom)
            : base(true)
        {
            Bom = bom;
            Initialize();
        }

        /// <summary>
        /// Reloads every row; the token is None when no load is running, so a previous source is
        /// cancelled and disposed only while a load is still in flight, and dropping the field
        /// makes the getter create a new source.
        /// </summary>
        public async Task Initialize()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            BomRawMaterialRestrictionWrappers.Clear();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);

            // Anulirani smo sve prethodne async operacije i pocinjemo novu async operaciju te dobavljamo cancellaton token za novu async operaciju
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Rows are added only after the whole list is built, so a failure part way leaves
                // the collection empty.
                var bomRawMaterialRestrictionWrappers = await _loadBomRawMaterialRestrictionWrappers(_currentCancellationToken);

                foreach (var bomRawMaterialRestrictionWrapper in bomRawMaterialRestrictionWrappers)
                {
                    BomRawMaterialRestrictionWrappers.Add(bomRawMaterialRestrictionWrapper);
                }

                // Async operacija je zavrsena
                _currentCancellationToken = CancellationToken.None;

                // With no main window the loading flag and collection notification are left as
                // they are.
                if (Application.Current.MainWindow != null)
                {
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("BomRawMaterialRestrictionWrappers");
                    });
                }
            }
            catch (Exception)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Uses its own context for quality, quality supplier and supplier lookups, while the
        /// catalog query and price helper go through DbContext.
        /// </summary>
        private async Task<List<BomRawMaterialRestrictionWrapper>> _loadBomRawMaterialRestrictionWrappers(CancellationToken currentCancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The production quality's description is the fallback when a catalog row or
                // leftover restriction has no quality supplier description.
                Quality productionQuality = dbContext.Qualities
                    .Where(x => x.Id == Bom.BomDetail.ProductionQualityId)
                    .FirstOrDefault();

                #region Dobavljanje QualitySuppliera za datu Quality

                List<QualitySupplier> qualitySuppliers = dbContext.QualitySuppliers
                    .Where(x => x.QualityId == Bom.BomDetail.ProductionQualityId)
                    .Where(x => !x.IsDeleted)
                    .Include(x => x.Supplier)
                    .Include(x => x.QualitySupplierSpecifications)
                    .ToList();

                #endregion

                #region Dobavljanje svih Suppliera koji imaju Catalog za datu Quality

                // Only non-deleted catalogs whose effective and expiration dates span today,
                // compared by date alone, and that name a supplier contribute.
                List<Supplier> suppliersFromCatalog =
                    DbContext.QualityCatalogs
                    .Where(x => !x.IsDeleted)
                    .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Now))
                    .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Now))
                    .Where(x => x.SupplierId != null)
                    .Include(x => x.Supplier)
                    .Select(x => x.Supplier)
                    .Distinct()
                    .ToList();

                #endregion

                #region Za svakog Suppliera uzimamo Price za datu Quality i odredjenu konfiguraciju 

                List<BomRawMaterialRestrictionWrapper> bomRawMaterialRestrictionWrappers = new List<BomRawMaterialRestrictionWrapper>();

                // Ovako spojemo dve liste Suppliera bez duplikata
                List<int> supplierRows = qualitySuppliers
                    .Select(x => x.SupplierId)
                    .Distinct()
                    .Union(suppliersFromCatalog.Select(x => x.Id))
                    .Distinct()
                    .ToList();

                foreach (var supplierRow in supplierRows)
                {
                    List<CorrugatedSheetQualityCatalogResult> catalogPrices = CorrugatedSheetQualityCatalogHelper.GetCatalogPrices(
                        DbContext,
                        Bom.BomDetail.ProductionQualityId,
                        supplierRow,
                        1,
                        null,
                        1000,
                        1,
                        null,
                        null);

                    // Suppliers for which the helper returns null add no rows here; their quality
                    // suppliers can still appear in the next section.
                    if (catalogPrices is null)
                        continue;

                    foreach (var catalogPrice in catalogPrices)
                    {
                        // One row per catalog price; a matching restriction already on the bill
                        // makes the row start unchecked, otherwise a new unattached restriction
                        // makes it start checked.
                        bomRawMaterialRestrictionWrappers.Add(new BomRawMaterialRestrictionWrapper()
                        {
                            CorrugatedSheetQualityCatalogResult = catalogPrice,
                            Ect = catalogPrice.QualitySupplierEct,
                            SupplierFullName = catalogPrice.CatalogSupplierFullName,
                            Description = string.IsNullOrEmpty(catalogPrice.QualitySupplierDescription) ?
                                productionQuality.Description
                                : catalogPrice.QualitySupplierDescription,
                            BomRawMaterialRestriction = _getOrAddBomRawMaterialRestriction(supplierRow, catalogPrice.QualitySupplierId, out bool isNew),
                            IsEnabled = isNew
                        });
                    }
                }

                #endregion

                #region Za se QualitySuppliera koje nismo sa Catalog dobavili koristentimo QualitySupplierSpecification

                // A quality supplier is kept when either its supplier or its own ID is absent from
                // the catalog rows; for example, if supplier 5 has a catalog row for quality
                // supplier 10, quality supplier 11 of supplier 5 is still kept because 11 is not
                // in that list.
                List<QualitySupplier> qualitySuppliersWithoutCatalog = qualitySuppliers
                    .Where(x =>
                        !bomRawMaterialRestrictionWrappers.Select(y => y.BomRawMaterialRestriction.SupplierId).Contains(x.SupplierId) ||
                        !bomRawMaterialRestrictionWrappers.Select(y => y.BomRawMaterialRestriction.QualitySupplierId).Contains(x.Id)
                        )
                    .ToList();

                foreach (var qualitySupplier in qualitySuppliersWithoutCatalog)
                {
                    var restriction = new BomRawMaterialRestrictionWrapper()
                    {
                        SupplierFullName = $"{qualitySupplier.Supplier.Code} - {qualitySupplier.Supplier.Name1}",
                        Description = qualitySupplier.Description,
                        BomRawMaterialRestriction  = _getOrAddBomRawMaterialRestriction(qualitySupplier.SupplierId, qualitySupplier.Id, out bool isNew)
                    };

                    // Takes the newest non-deleted specification already in effect today; if none
                    // exists the row's Ect stays null.
                    var qualitySupplierSpecification = qualitySupplier
                          .QualitySupplierSpecifications
                          .Where(x => !x.IsDeleted)
                          .Where(x => x.EffectiveDate <= DateTime.Today)
                          .OrderByDescending(x => x.EffectiveDate)
                          .FirstOrDefault();

                    if (qualitySupplierSpecification != null)
                    {
                        restriction.Ect = qualitySupplierSpecification.Ect;
                    }

                    restriction.IsEnabled = isNew;
                    bomRawMaterialRestrictionWrappers.Add(restriction);
                }


                #endregion

                #region Dodajemo preostale BomRawMaterialRestriction iz BomRawMaterialRestrictions list-e

                // Restrictions returned by _getOrAddBomRawMaterialRestriction are the bill's own
                // objects, so those already shown are skipped and only the rest get rows here.
                List<BomRawMaterialRestriction> bomRawMaterialRestrictions = Bom.BomRawMaterialRestrictions
                    .Where(x => !x.IsDeleted)
                    .Where(x => !bomRawMaterialRestrictionWrappers.Select(y => y.BomRawMaterialRestriction).Contains(x))
                    .ToList();

                foreach (var restriction in bomRawMaterialRestrictions)
                {
                    #region Dobavljanje i punjenje informacija potrebnih iz Suppliera i/ili QualitySuppliera

                    // Uses First, so a restriction naming a supplier that is not in the database
                    // throws and ends the whole load.
                    var supplier = dbContext.Suppliers.Where(x => x.Id == restriction.SupplierId).First();
                    var qualitySupplier = dbContext.QualitySuppliers.Where(x => x.Id == restriction.QualitySupplierId)
                        .Include(x => x.QualitySupplierSpecifications)
                        .FirstOrDefault();

                    var supplierCorrugatedRawMaterialRestrictionWrapper = new BomRawMaterialRestrictionWrapper()
                    {
                        SupplierFullName = $"{supplier.Code} - {supplier.Name1}",
                        Description = qualitySupplier?.Description ?? productionQuality.Description,
                        BomRawMaterialRestriction = restriction,
                    };

                    var qualitySupplierSpecification = qualitySupplier?
                        .QualitySupplierSpecifications
                        .Where(x => !x.IsDeleted)
                        .Where(x => x.EffectiveDate <= DateTime.Today)
                        .OrderByDescending(x => x.EffectiveDate)
                        .FirstOrDefault();

                    if (qualitySupplierSpecification != null)
                    {
                        supplierCorrugatedRawMaterialRestrictionWrapper.Ect = qualitySupplierSpecification.Ect;
                    }

                    // These restrictions already belong to the bill, so the row starts unchecked
                    // instead of following the out parameter used above.
                    supplierCorrugatedRawMaterialRestrictionWrapper.IsEnabled = false;

                    #endregion

                    bomRawMaterialRestrictionWrappers.Add(supplierCorrugatedRawMaterialRestrictionWrapper);
                }

                #endregion

                return bomRawMaterialRestrictionWrappers;
            }
        }

        /// <summary>
        /// Looks up a non-deleted restriction on the bill with the production quality, supplier and
        /// quality supplier IDs, where a null quality supplier ID matches only null; when none
        /// exists it creates one but does not add it to the bill, leaving that to Save.
        /// </summary>
        private BomRawMaterialRestriction _getOrAddBomRawMaterialRestriction(int supplierId, int? qualitySupplierId, out bool isNew)
        {
            isNew = false;

            BomRawMaterialRestriction bomRawMaterialRestriction = Bom.BomRawMaterialRestrictions
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.QualityId == Bom.BomDetail.ProductionQualityId)
                    .Where(x => x.SupplierId == supplierId)
                    .Where(x => x.QualitySupplierId == qualitySupplierId)
                    .FirstOrDefault();
            
            if (bomRawMaterialRestriction == null)
            {
                isNew = true;
                bomRawMaterialRestriction = new BomRawMaterialRestriction()
                {
                    QualityId = Bom.BomDetail.ProductionQualityId,
                    SupplierId = supplierId,
                    QualitySupplierId = qualitySupplierId,
                };
            }
            
            return bomRawMaterialRestriction;
        }

        private bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// IsEnabled true means no restriction should remain, so a checked row with a live
        /// restriction gets it marked deleted and an unchecked row without one adds the row's
        /// restriction; rows already agreeing with the bill change nothing.
        /// </summary>
        private void Save()
        {
            foreach (BomRawMaterialRestrictionWrapper bomRawMaterialRestrictionWrapper in BomRawMaterialRestrictionWrappers)
            {
                // Matches by quality, quality supplier and supplier IDs rather than by object, so
                // a restriction created for a new row is found only after it has been added.
                var bomRawMaterialRestriction = Bom.BomRawMaterialRestrictions
                     .Where(x => x.QualityId == bomRawMaterialRestrictionWrapper.BomRawMaterialRestriction.QualityId)
                     .Where(x => x.QualitySupplierId == bomRawMaterialRestrictionWrapper.BomRawMaterialRestriction.QualitySupplierId)
                     .Where(x => x.SupplierId == bomRawMaterialRestrictionWrapper.BomRawMaterialRestriction.SupplierId)
                     .Where(x => !x.IsDeleted)
                     .FirstOrDefault();

                if(bomRawMaterialRestrictionWrapper.IsEnabled && bomRawMaterialRestriction != null)
                {
                    bomRawMaterialRestriction.IsDeleted = true;
                }
                else if(!bomRawMaterialRestrictionWrapper.IsEnabled && bomRawMaterialRestriction == null)
                {
                    Bom.BomRawMaterialRestrictions.Add(bomRawMaterialRestrictionWrapper.BomRawMaterialRestriction);
                }
            }

            // Changes are made only to the in-memory bill; nothing here saves them to the
            // database.
            Window.Close();
        }
    }

    public class BomRawMaterialRestrictionWrapper : BaseViewItem
    {
        /// <summary>
        /// Starts true, but every row built by the loader sets it explicitly.
        /// </summary>
        private bool _isEnabled = true;

        public decimal? Ect { get; set; }
        public string Description { get; set; }
        public string SupplierFullName { get; set; }
        public BomRawMaterialRestriction BomRawMaterialRestriction { get; set; }
        /// <summary>
        /// Set only for rows that come from catalog prices; other rows leave it null.
        /// </summary>
        public CorrugatedSheetQualityCatalogResult CorrugatedSheetQualityCatalogResult { get; set; }
        public bool IsEnabled 
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }
    }
}
