/*
 * Shows grouped sales catalog rows for an export and lets the user move the selected row up or
 * down within its group. The constructor starts _initializeViewModel, which raises IsLoading,
 * waits briefly, then adds the given groups to Items on the dispatcher one at a time, and finally
 * clears the flag. The move commands work on SelectedItem and on each group's
 * SalesCatalogRowExporterItems. Changing the selection or moving a row calls ReloadCommands, so
 * bound buttons re-query CanMoveUp and CanMoveDown.
 */
using ERP.Core.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class SalesCatalogRowExporterRowListViewModel : Base.BaseViewModel
    {
        /// <summary>
        /// Both commands are created lazily by the matching property getters, so each property
        /// keeps returning the same instance, and ReloadCommands raises CanExecuteChanged on that
        /// bound instance.
        /// </summary>
        private DelegateCommand _moveUpCommand;
        private DelegateCommand _moveDownCommand;

        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                    _moveUpCommand = new DelegateCommand(param => MoveUp(), param => this.CanMoveUp());
                return _moveUpCommand;
            }
        }

        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                    _moveDownCommand = new DelegateCommand(param => MoveDown(), param => this.CanMoveDown());
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// True when some group holds the selected item at an index above zero, so the first row of
        /// a group cannot move up. An item found in no group gives IndexOf -1 in every group, and
        /// so also gives false.
        /// </summary>
        private bool CanMoveUp()
        {
            if (this.SelectedItem == null)
                return false;

            return Items.Any(x => x.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem) > 0);
        }

        private void MoveUp()
        {
            // Iterates a copy of Items and, in each group containing the selected item, moves it
            // one slot earlier, e.g. from index 3 to 2, then refreshes the commands for the new
            // position.
            foreach (var listGroup in Items.ToList()
                .Where(x => x.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem) != -1))
            {
                int ind = listGroup.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem);
                listGroup.SalesCatalogRowExporterItems.Move(ind, ind - 1);

                this.ReloadCommands();
            }

        }

        /// <summary>
        /// Flattens only the groups that contain the selected item, then checks the item is not
        /// last in that list. With one such group of 4 rows, the item at index 3 gives 3 &lt; 3,
        /// which is false, while index 2 gives true.
        /// </summary>
        private bool CanMoveDown()
        {
            if (this.SelectedItem == null)
                return false;

            var list = Items.Where(x => x.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem) != -1)
                 .SelectMany(x => x.SalesCatalogRowExporterItems).ToList();

            return list.IndexOf(this.SelectedItem) < list.Count - 1;
        }

        private void MoveDown()
        {
            // Mirrors MoveUp: each group containing the selected item shifts it one slot later,
            // e.g. from index 1 to 2.
            foreach (var listGroup in Items.ToList()
                .Where(x => x.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem) != -1))
            {
                int ind = listGroup.SalesCatalogRowExporterItems.IndexOf(this.SelectedItem);

                listGroup.SalesCatalogRowExporterItems.Move(ind, ind + 1);

                this.ReloadCommands();
            }
        }

        /// <summary>
        /// Called after a selection change and after each move, so buttons bound to the two
        /// commands enable or disable for the current position.
        /// </summary>
        public void ReloadCommands()
        {
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
        }

        private SalesCatalogRowExporterItem _selectedItem;
        public SalesCatalogRowExporterItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                this.ReloadCommands();
                NotifyPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Created on first read. _initializeViewModel cancels, disposes and clears it when an
        /// earlier load is still marked as running, so the next read yields a fresh source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get 
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set 
            { 
                _cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// None means no load is running. It holds the source's token while items are being added
        /// and is reset to None once adding finishes.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Created on first read and has no setter, so loads add to the same instance the view is
        /// bound to.
        /// </summary>
        private ObservableCollection<GroupedSalesCatalogRowModel> _items;
        /// <summary>
        /// Los datos de esta vista
        /// </summary>
        public ObservableCollection<GroupedSalesCatalogRowModel> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<GroupedSalesCatalogRowModel>();
                }

                return _items;
            }
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="SalesCatalogRowExporterRowListViewModel"/>.
        /// </summary>
        public SalesCatalogRowExporterRowListViewModel(ObservableCollection<GroupedSalesCatalogRowModel> items) : base(true)
        {
            // The returned task is not awaited, so the constructor returns while items are still
            // being added; IsLoading reports that progress.
            this._initializeViewModel(items);
        }

        /// <summary>
        /// Inicializar los datos del listado.
        /// </summary>
        private async Task _initializeViewModel(ObservableCollection<GroupedSalesCatalogRowModel> items)
        {
            // A token other than None means an earlier load set it and has not reset it, so that
            // source is cancelled and dropped before this load starts.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // When there is no main window, the loading flag is left unchanged.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    this.IsLoading = true;
                });
            }

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // The task returned by the async lambda is awaited, so the code below runs once
                // every item has been added, and errors from the loop are caught by this try.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    // A 5 ms delay before each addition yields the dispatcher between items, so
                    // 100 groups take at least about half a second to appear.
                    foreach (var item in items)
                    {
                        await Task.Delay(5);
                        this.Items.Add(item);
                    }
                });
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.IsLoading = false;
                        // Raised once after all additions, on top of the collection's own per-item
                        // change notifications.
                        NotifyPropertyChanged("Items");
                    });
                }
            }
            catch (Exception)
            {
                // On any failure only the flag is cleared; Items keeps whatever was added before
                // the error, and nothing is reported.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.IsLoading = false;
                    });
                }
            }
        }
    }
}
