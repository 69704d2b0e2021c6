/*
 * Drives the reservations list: it loads reservations with their rows, opens add and edit windows,
 * exports rows and deletes the selected reservations in bulk. The constructor starts BuildList at
 * once. The filter view model receives BuildList as its reload callback, and the add and edit
 * windows clear ViewsDbContext and rebuild the list when they close. A bulk delete shows a loading
 * state, deletes on a background thread and then reloads. A validation tick keeps the delete
 * command's enabled state in line with the current selection.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Reservations;
using ERP.Core.UserControls.ReservationsView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.ReservationsView
{
    public class ReservationsViewListViewModel : BaseViewListViewModel<ReservationItem>
    {
        private DelegateCommand _deleteMultipleItemCommand;
        public DelegateCommand DeleteMultipleItemCommand
        {
            get
            {
                if (_deleteMultipleItemCommand == null)
                {
                    _deleteMultipleItemCommand = new DelegateCommand(
                        param => DeleteMultipleItem(),
                        param => CanDeleteMultipleItem()
                    );
                }

                return _deleteMultipleItemCommand;
            }
        }
        public ReservationsViewListViewModel()
        {
            // Starts the first load as soon as the view model exists. BuildList is the same method
            // the filter and the window callbacks use to reload.
            BuildList();
        }

        private ReservationsViewFilterViewModel _reservationsViewFilterViewModel;
        public override BaseViewFilterViewModel<ReservationItem> FilterViewModel
        {
            get
            {
                if (_reservationsViewFilterViewModel == null)
                {
                    // Created once on first access. Passing BuildList lets a filter change trigger
                    // the same reload path.
                    _reservationsViewFilterViewModel = new ReservationsViewFilterViewModel(BuildList);
                }
                return _reservationsViewFilterViewModel;
            }
        }

        private UserControl _editableListSelectableActions;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new ReservationsViewListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
        }

        private List<string> _defaultIncludes;
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    // The name matches the ReservationRowItems collection that Export flattens, so
                    // each loaded reservation is expected to bring its rows with it.
                    _defaultIncludes = new List<string> { "ReservationRowItems" };
                }
                return _defaultIncludes;
            }
        }

        public override void Add(object param)
        {
            // A new reservation starts dated today. It is wrapped in a ReservationModel for the
            // add control.
            var model = new Reservation
            {
                DocumentDate = DateTime.Today
            };

            var reservationsEditableListViewModel = new ReservationAdd(null, new ReservationModel(model));
            
            // When the window closes, ViewsDbContext is cleared before BuildList runs, so the
            // rebuild starts from a reset context instead of the one in use before the window
            // opened.
            WindowsManager.OpenWindow(new AddWindow(reservationsEditableListViewModel), "Reservations.ReservationAdd.Title.Label", () =>
            {
                ViewsDbContext = null;
                BuildList();
            });
        }
        public override void Edit(ReservationItem viewItem)
        {
            var reservationEdit = new ReservationEdit(null, viewItem.Id);

            // Same close handling as Add: reset the context, then reload.
            WindowsManager.OpenWindow(new EditWindow(reservationEdit), "Reservations.ReservationEdit.Title.Label", () => {
                ViewsDbContext = null;
                BuildList();
            });
        }

        public override void Export()
        {
            // Exports rows, not reservations: all rows of every loaded reservation are flattened,
            // then sorted by document date, number and id, each descending. For example, two
            // reservations with 3 and 2 rows give 5 export rows, and all rows of the newer
            // document come first.
            ReservationsViewExportViewModel reservationsViewExportViewModel = new ReservationsViewExportViewModel(new ObservableCollection<ReservationRowItem>(ItemsCollection.SelectMany(x => x.ReservationRowItems).OrderByDescending(x => x.ReservationItem.DocumentDate).ThenByDescending(x => x.ReservationItem.DocumentNumber).ThenByDescending(x => x.ReservationItem.Id).ToList()));
            // PageLimit equals the number of flattened rows, 5 in the example above, so it matches
            // the size of the exported collection.
            reservationsViewExportViewModel.PageLimit = ItemsCollection.SelectMany(x => x.ReservationRowItems).Count();

            var reservationsViewExportWindow = new BaseViewExportWindow(reservationsViewExportViewModel);
            // Opened as a dialog owned by this view's Window. Unlike the add and edit titles, this
            // title is literal text and not a resource key.
            WindowsManager.OpenWindowDialog(reservationsViewExportWindow, Window, "EXPORT EXCEL");
        }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily. After _deleteMultipleItem sets the field to null, the next read of this
        /// property creates a fresh source.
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
        /// <summary>
        /// Holds CancellationToken.None while no delete is running. It holds the active source's
        /// token from the start of a delete until that delete succeeds.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;
        /// <summary>
        /// Hides the base IsLoading. The delete code therefore sets both this property and
        /// base.IsLoading, because each one is a separate value.
        /// </summary>
        public new bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        /// <summary>
        /// Always reads true. The setter stores nothing and only raises a change notification.
        /// </summary>
        public bool IsSelectable
        {
            get => true;

            set => NotifyPropertyChanged(nameof(IsSelectable));
        }

        /// <summary>
        /// The reload runs after every delete attempt, because _deleteMultipleItem catches its own
        /// exceptions.
        /// </summary>
        private async Task DeleteMultipleItem()
        {
            await _deleteMultipleItem();
            await BuildList();
        }

        private async Task _deleteMultipleItem()
        {
            // A token other than None means an earlier delete has not reached its success path.
            // Its source is then cancelled, disposed and dropped, so the property getter creates a
            // new one. After a failed delete the token is never reset, so the next call always
            // takes this branch.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (Application.Current.MainWindow != null)
            {
                // InvokeAsync is not awaited: the flags are set on the UI thread while the delete
                // continues here.
                Application.Current.MainWindow.Dispatcher.InvokeAsync(() =>
                {
                    base.IsLoading = true;
                    IsLoading = true;
                });
            }

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // The ids of the selected items are read here, before the background task starts,
                // so the background work gets a fixed list and never touches ItemsCollection.
                var reservationItemsIds = ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                // The deletion runs on the thread pool with this view model's DbContext, which
                // keeps the UI thread free while it runs.
                await Task.Run(() => ReservationModel.DeleteMultiple(reservationItemsIds, DbContext));

                // The loading state stays visible for at least 200 ms after the deletion finishes,
                // before it is cleared.
                await Task.Delay(200);

                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.InvokeAsync(() =>
                    {
                        base.IsLoading = false;
                        IsLoading = false;
                    });
                }
            }
            catch (Exception)
            {
                // On failure both flags are reset, through a blocking Invoke.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        base.IsLoading = false;
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// The delete command is enabled only while at least one item is selected.
        /// </summary>
        private bool CanDeleteMultipleItem()
        {
            if (!ItemsCollection.Any(x => x.IsSelected))
            {
                return false;
            }
            return true;
        }

        public override Task OnValidationTickElapsed()
        {
            // Selection changes raise no command event by themselves. Each tick makes the delete
            // button query CanDeleteMultipleItem again.
            DeleteMultipleItemCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
