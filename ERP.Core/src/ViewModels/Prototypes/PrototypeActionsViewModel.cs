/*
 * Loads the action rows for one prototype from the views database into an observable list for
 * binding, with a loading flag alongside. The constructor stores the prototype id and starts a
 * load. Each call to LoadPrototypeActionItems cancels a still-pending earlier load, clears the
 * list, waits 200 ms, then queries the rows and adds them. A shared token field marks whether a
 * load is pending. Loading-flag changes go through the main window's dispatcher when a main window
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.Prototypes
{
    public class PrototypeActionsViewModel : BaseViewModel
    {
        #region Member Variables

        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private ObservableCollection<PrototypeActionItem> _prototypeActionItems;

        #endregion
        #region Properties
        /// <summary>
        /// Creates a source on first read when none is held, so after a reload discards the old
        /// source the next read gets a fresh, uncancelled one.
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
            set
            {
                _cancellationTokenSource = value;
            }
        }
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
        public ObservableCollection<PrototypeActionItem> PrototypeActionItems
        {
            get
            {
                if (_prototypeActionItems == null)
                {
                    _prototypeActionItems = new ObservableCollection<PrototypeActionItem>();
                }
                return _prototypeActionItems;
            }
        }
        public int PrototypeId { get; set; }
        #endregion
        #region Init
        public PrototypeActionsViewModel(int prototypeId) : base(true)
        {
            PrototypeId = prototypeId;
            LoadPrototypeActionItems();
        }
        #endregion

        /// <summary>
        /// Holds the token of the load in progress; None means no load is pending, which is how the
        /// next call decides whether to cancel.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        public async Task LoadPrototypeActionItems()
        {
            // Cancelling makes the earlier load's token report cancellation, so its query or its
            // later check throws and it adds no rows.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // The token is taken before the delay, so a reload during the wait cancels this load.
            _currentCancellationToken = CancellationTokenSource.Token;
            var cancellationToken = _currentCancellationToken;

            PrototypeActionItems.Clear();

            if (App.Current.MainWindow != null)
            {
                App.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // Debounce: Wait for 200ms to see if another search request is made
            await Task.Delay(200);

            try
            {
                var prototypeActionItems = await _loadPrototypeActionItems(cancellationToken);
                // Catches a cancel that arrived after the query returned, so rows from a
                // superseded load are never added.
                cancellationToken.ThrowIfCancellationRequested();
                foreach (var prototypeActionItem in prototypeActionItems)
                {
                    PrototypeActionItems.Add(prototypeActionItem);
                }
                // Only a load that completes clears the marker; a failed load leaves it set, so
                // the next call still cancels and replaces the source.
                _currentCancellationToken = CancellationToken.None;

                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged(nameof(PrototypeActionItems));
                    });
                }
            }
            catch (Exception)
            {
                // Any exception, cancellation included, ends here; the list keeps whatever it held
                // and only the flag is reset.
                if (App.Current.MainWindow != null)
                {
                    App.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Opens a new context per call, filters by the current PrototypeId, sorts by WorkStart
        /// ascending, and passes the token to ToListAsync so a cancel can stop the query.
        /// </summary>
        async Task<List<PrototypeActionItem>> _loadPrototypeActionItems(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var prototypeActionItems = await dbContext.PrototypeActionsEditableList.Where(x => (x.PrototypeId == PrototypeId)).OrderBy(x => x.WorkStart).ToListAsync(_currentCancellationToken);
                return prototypeActionItems;
            }
        }  
    }
}
