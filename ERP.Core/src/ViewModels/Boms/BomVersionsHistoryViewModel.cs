/*
 * Shows the version tree of a BOM. Starting from the requested BOM, it climbs OriginalBomId links
 * to the root version, then walks down through the non-deleted, non-template BOMs derived from it,
 * and lists them all sorted by version number. The database work runs on a thread-pool thread with
 * a context of its own, while IsLoading is set on the main window's dispatcher. Starting a new
 * load, or disposing, cancels the token source of a load still marked as running.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.Boms
{
    public class BomVersionsHistoryViewModel : BaseViewModel
    {
        private CancellationTokenSource _cancellationTokenSource;
        private DelegateCommand _openBomCommand;
        private bool _isLoading;
        private ObservableCollection<BomVersionsHistoryItem> _BomVersionsHistoryItems;

        /// <summary>
        /// Created on first read. Code that cancels it sets the field to null, so the next read
        /// makes a fresh source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get { if (_cancellationTokenSource == null) { _cancellationTokenSource = new CancellationTokenSource();}  return _cancellationTokenSource; } set { _cancellationTokenSource = value; } }

        public DelegateCommand OpenBomCommand
        {
            get
            {
                // The parameter is cast to BomVersionsHistoryItem, so any other type throws
                // InvalidCastException. Null passes the cast and is rejected by CanOpenBom.
                if (_openBomCommand == null) _openBomCommand = new DelegateCommand(
                    (object param) => { OpenBom((BomVersionsHistoryItem)param); },
                    (object param) => { return CanOpenBom((BomVersionsHistoryItem)param); }
                );
                return _openBomCommand;
            }
        }

        public bool IsLoading { get => _isLoading; set { _isLoading = value; NotifyPropertyChanged("IsLoading"); } }

        public ObservableCollection<BomVersionsHistoryItem> BomVersionsHistoryItems
        {
            get
            {
                if (_BomVersionsHistoryItems == null) _BomVersionsHistoryItems = new ObservableCollection<BomVersionsHistoryItem>();
                return _BomVersionsHistoryItems;
            }
        }

        public int BomId { get; set; }
        /// <summary>
        /// None means no load is marked as running. A load sets it to the source's token and puts
        /// None back only when it succeeds.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public BomVersionsHistoryViewModel(int bomId) : base(true)
        {
            BomId = bomId;
            // The returned task is not awaited, so the constructor returns while the list is still
            // loading.
            LoadBomVersionsHistoryItemLevels();
        }

        public async Task LoadBomVersionsHistoryItemLevels()
        {
            // A token other than None means an earlier load did not finish. Its source is
            // cancelled, disposed and dropped.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            BomVersionsHistoryItems.Clear();

            if (Application.Current.MainWindow != null) Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = true; });
            //wait 0.2s for the pop to fade in
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                List<BomVersionsHistoryItem> bomVersionsHistoryItemLevels = new List<BomVersionsHistoryItem>();
                // The same list is filled and then returned, with the root BOM first and its
                // descendants after it. The context is disposed before the lambda returns.
                bomVersionsHistoryItemLevels = await Task.Run(() =>
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Bom bom = dbContext.Boms.Include("Product").Include("Customer").Include("OriginalVersion").FirstOrDefault(x => x.Id == BomId);
                        Bom fatherBom = _getFatherBom(dbContext, bom);

                        bomVersionsHistoryItemLevels.Add(_getBomVersionsHistoryItem(fatherBom));
                        return _loadBomVersions(_currentCancellationToken, bomVersionsHistoryItemLevels, dbContext, fatherBom.Id);
                    }
                });

                // OrderBy is stable, so BOMs with equal version numbers keep the depth-first order
                // in which they were found.
                foreach (BomVersionsHistoryItem l in bomVersionsHistoryItemLevels.OrderBy(x => x.VersionNumber))
                {
                    BomVersionsHistoryItems.Add(l);
                }

                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null) Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = false; NotifyPropertyChanged("bomVersionsHistoryItemLevels"); });
            }
            catch (Exception)
            {
                // On any failure the list stays empty, only the flag is cleared, and the token
                // stays set, so the next load cancels its source.
                if (Application.Current.MainWindow != null) Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = false;});
            }
        }

        /// <summary>
        /// Depth-first walk. For each non-deleted, non-template BOM with a version number above 0
        /// whose OriginalBomId equals childrenBomId, it adds an item and then descends into that
        /// BOM's own derived versions. Example: root 10 with versions 11 and 12, where 13 derives
        /// from 11, adds 11, 13, 12. A null id adds nothing.
        /// </summary>
        List<BomVersionsHistoryItem> _loadBomVersions(CancellationToken _currentCancellationToken, List<BomVersionsHistoryItem> bomVersionsHistoryItemLevels, ErpDatabaseContainer dbContext, int? childrenBomId = null)
        {
            if(childrenBomId != null)
            {
                List<Bom> boms = dbContext.Boms.Include("Product").Include("Customer").Include("OriginalVersion").Where(x => !x.IsDeleted && x.OriginalBomId.Value == childrenBomId.Value && x.VersionNumber > 0 && x.Type != (short)BomType.TEMPLATE).ToList();

                if(boms != null && boms.Any())
                {
                    foreach (Bom bom in boms)
                    {
                        bomVersionsHistoryItemLevels.Add(_getBomVersionsHistoryItem(bom));
                        _loadBomVersions(_currentCancellationToken, bomVersionsHistoryItemLevels, dbContext, bom.Id);
                    }
                }
            }

            return bomVersionsHistoryItemLevels;
        }

        /// <summary>
        /// Climbs OriginalBomId links until it reaches a BOM with version number 0, or one whose
        /// original is a template. That BOM is the root. Example: version 2 points to version 1,
        /// which points to version 0, so the version 0 BOM is returned. Each step is a new query
        /// that excludes template BOMs.
        /// </summary>
        private Bom _getFatherBom(ErpDatabaseContainer dbContext, Bom bom)
        {
            if (bom != null && (bom.VersionNumber == 0 || (bom.OriginalVersion != null && bom.OriginalVersion.Type == (short)BomType.TEMPLATE)))
                return bom;
            else
                return _getFatherBom(dbContext, dbContext.Boms.Include("Product").Include("Customer").Include("OriginalVersion").Where(x => x.Id == bom.OriginalBomId.Value && x.Type != (short)BomType.TEMPLATE).FirstOrDefault());
        }

        /// <summary>
        /// OriginalBomCode is empty for a version 0 BOM, for a BOM with no original, and for one
        /// made from a template. Otherwise it is the original's code. Product and Customer are read
        /// directly; the queries above load them with Include.
        /// </summary>
        private BomVersionsHistoryItem _getBomVersionsHistoryItem(Bom bom)
        {
            return new BomVersionsHistoryItem() { BomId = bom.Id, Code = bom.Code, Description1 = bom.Product.Description1, IsCurrentBom = bom.Id == BomId, VersionDate = bom.VersionDate,
                                                  VersionNumber = bom.VersionNumber, CustomerName = bom.Customer.Name1, OriginalBomCode = bom.OriginalVersion != null && bom.OriginalVersion.Type == (short)BomType.TEMPLATE ? string.Empty : bom.OriginalVersion != null && bom.VersionNumber != 0 ? bom.OriginalVersion.Code : string.Empty};
        }


        public bool CanOpenBom(BomVersionsHistoryItem param)
        {
            return param != null;
        }

        public void OpenBom(BomVersionsHistoryItem param)
        {
            // Choosing the BOM the history was opened for does nothing. Any other item opens that
            // BOM's edit window.
            if (param != null && param.BomId != BomId)
            {
                BomsViewListViewModel.OpenEditWindow(param.BomId);
            }
        }

        public class BomVersionsHistoryItem
        {
            public int BomId { get; set; }
            public string Description1 { get; set; }
            public string Code { get; set; }
            public string CustomerName { get; set; }
            public DateTime VersionDate { get; set; }
            public int VersionNumber { get; set; }
            public string OriginalBomCode { get; set; }
            public bool IsCurrentBom { get; set; }
        }

        #region IDisposable Support

        #region Fields

        private bool disposedValue = false;

        #endregion

        /// <summary>
        /// Runs the base disposal first. Then, only once and only for managed disposal, it cancels
        /// and disposes the token source if a load is still marked as running.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        CancellationTokenSource.Cancel();
                        CancellationTokenSource.Dispose();
                        _cancellationTokenSource = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
