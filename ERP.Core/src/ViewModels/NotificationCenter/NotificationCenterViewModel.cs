/*
 * Backs a notification panel. It pages the current user's notifications from NotificationManager
 * into an observable list of wrappers, keeps an unread count that a timer refreshes, and lets the
 * user mark items read, open attachments or run the action a notification carries. The constructor
 * reads the count at once and starts a ten-minute DispatcherTimer; its handler skips a tick while
 * the previous refresh is still running. GetNotifications serves both filtering and paging: Filter
 * wipes the list and resets Skip and Page, while LoadMoreNotifications advances them and appends.
 * Reading a notification calls NotificationManager.ReadNotification, updates the local ReadBy list
 * and, in unread-only mode, removes the wrapper and lowers the count locally.
 */
using ZetaLongPaths;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DynaConnection = ERP.Database.DynaConnection;
using NotificationManager = ERP.Domain.Components.Notification.NotificationManager;

namespace ERP.Core.ViewModels.NotificationCenter
{
    public class NotificationCenterViewModel : BaseViewModel
    {
        #region Constructors

        /// <summary>
        /// The close action is kept for CloseCommand; it may be null, in which case closing does
        /// nothing.
        /// </summary>
        public NotificationCenterViewModel(Action close) : base(false)
        {
            _close = close;

            // The called method contains no await, so its body runs to completion here, before the
            // timer starts. Any exception it raises goes into the returned task, which nothing
            // awaits, rather than out of the constructor.
            GetUserNotificationsNumber();

            InitializeAndStartTimer();
        }
        #endregion

        #region Command Properties
        /// <summary>
        /// Row offset passed to NotificationManager. LoadMoreNotifications keeps it at Limit *
        /// Page.
        /// </summary>
        public int Skip { get; set; }

        /// <summary>
        /// Number of extra pages loaded since the last wipe; 0 means only the first page is shown.
        /// </summary>
        public int Page { get; set; }

        private DelegateCommand _readNotificationCommand;
        public DelegateCommand ReadNotificationCommand
        {
            get
            {
                // The command is created only while CanDispose is false. Otherwise the getter
                // returns whatever was built earlier, which is null if nothing was. The same
                // pattern applies to the other guarded commands.
                if (_readNotificationCommand == null && !CanDispose)
                {
                    _readNotificationCommand = new DelegateCommand((param) => ReadNotification(param as NotificationDocumentWrapper), (param) => CanReadNotification(param as NotificationDocumentWrapper));
                }
                return _readNotificationCommand;
            }
        }

        private DelegateCommand _openNotificationAttachmentCommand;
        public DelegateCommand OpenNotificationAttachmentCommand
        {
            get
            {
                if (_openNotificationAttachmentCommand == null && !CanDispose)
                {
                    _openNotificationAttachmentCommand = new DelegateCommand((param) => OpenNotificationAttachment(param as NotificationDocument), (param) => CanOpenNotificationAttachment(param as NotificationDocument));
                }
                return _openNotificationAttachmentCommand;
            }
        }

        private DelegateCommand _clearAllCommand;
        public DelegateCommand ClearAllCommand
        {
            get
            {
                if (_clearAllCommand == null && !CanDispose)
                {
                    _clearAllCommand = new DelegateCommand((param) => ClearAll(), (param) => CanClearAll());
                }
                return _clearAllCommand;
            }
        }

        private DelegateCommand _getNotificationsCommand;
        public DelegateCommand GetNotificationsCommand
        {
            get
            {
                if (_getNotificationsCommand == null)
                {
                    // Loads without wiping, so the current Skip is reused and notifications that
                    // are already listed are skipped by Id.
                    _getNotificationsCommand = new DelegateCommand((param) => GetNotifications(false));
                }
                return _getNotificationsCommand;
            }
        }

        private DelegateCommand _performNotificationActionCommand;
        public DelegateCommand PerformNotificationActionCommand
        {
            get
            {
                if (_performNotificationActionCommand == null && !CanDispose)
                {
                    _performNotificationActionCommand = new DelegateCommand((param) => PerformNotificationAction(param as NotificationDocumentWrapper), (param) => CanPerformNotificationAction((param as NotificationDocumentWrapper)));
                }
                return _performNotificationActionCommand;
            }
        }

        private DelegateCommand _loadMoreNotificationsCommand;
        public DelegateCommand LoadMoreNotificationsCommand
        {
            get
            {
                if (_loadMoreNotificationsCommand == null)
                {
                    // Enabled only once at least one notification is listed. GetNotifications
                    // re-raises its CanExecuteChanged after every load.
                    _loadMoreNotificationsCommand = new DelegateCommand((param) => LoadMoreNotifications(), (param) => CanLoadMoreNotifications());
                }
                return _loadMoreNotificationsCommand;
            }
        }

        private DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new DelegateCommand((param) => Close());
                }
                return _closeCommand;
            }
        }

        private DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                {
                    _filterCommand = new DelegateCommand((param) => Filter());
                }
                return _filterCommand;
            }
        }
        #endregion

        #region Properties

        private int _notificationDocumentsCount;
        public int NotificationDocumentsCount
        {
            get
            {
                return _notificationDocumentsCount;
            }
            set
            {
                _notificationDocumentsCount = value;
                NotifyPropertyChanged(nameof(NotificationDocumentsCount));
            }
        }

        private ObservableCollection<NotificationDocumentWrapper> _NotificationDocumentWrappers;
        public ObservableCollection<NotificationDocumentWrapper> NotificationDocumentWrappers
        {
            get
            {
                if (_NotificationDocumentWrappers == null)
                {
                    _NotificationDocumentWrappers = new ObservableCollection<NotificationDocumentWrapper>();
                }
                return _NotificationDocumentWrappers;
            }
            set
            {
                _NotificationDocumentWrappers = value;
                NotifyPropertyChanged(nameof(NotificationDocumentWrappers));
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start date later than the current end date is stored as null rather than
                // rejected. A null value also ends as null whenever EndDate is set, because the
                // comparison with null is false.
                _startDate = EndDate == null || value <= EndDate ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirrors StartDate: an end date earlier than the current start date is stored as
                // null.
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private bool _showOnlyRead;
        public bool ShowOnlyRead
        {
            get
            {
                return _showOnlyRead;
            }
            set
            {
                _showOnlyRead = value;
                // This expression always leaves _showOnlyUnread false (true becomes false, false
                // stays false), so setting ShowOnlyRead to either value clears ShowOnlyUnread.
                // Both properties are raised so bindings to each refresh.
                _showOnlyUnread = _showOnlyUnread ? !_showOnlyUnread : _showOnlyUnread;
                NotifyPropertyChanged(nameof(ShowOnlyUnread));
                NotifyPropertyChanged(nameof(ShowOnlyRead));
            }
        }

        /// <summary>
        /// True by default, so the first load asks only for unread notifications. Setting it clears
        /// _showOnlyRead in the same one-way manner as ShowOnlyRead.
        /// </summary>
        private bool _showOnlyUnread = true;
        public bool ShowOnlyUnread
        {
            get
            {
                return _showOnlyUnread;
            }
            set
            {
                _showOnlyUnread = value;
                _showOnlyRead = _showOnlyRead ? !_showOnlyRead : _showOnlyRead;
                NotifyPropertyChanged(nameof(ShowOnlyUnread));
                NotifyPropertyChanged(nameof(ShowOnlyRead));
            }
        }

        /// <summary>
        /// Page size for every query; LoadMoreNotifications also uses it to compute Skip.
        /// </summary>
        public int Limit { get; set; } = 10;

        private Action _close;
        #endregion

        /// <summary>
        /// The refresh of the unread count under way, while one runs.
        /// </summary>
        private Task CurrentTick { get; set; }

        #region Methods

        public void InitializeAndStartTimer()
        {
            // The timer is created with a ten-minute interval; each tick refreshes only the unread
            // count, not the list.
            ValidatorTimer = new System.Windows.Threading.DispatcherTimer();
            ValidatorTimer.Interval = TimeSpan.FromMinutes(10.0d);
            ValidatorTimer.Tick += async (sender, e) =>
            {
                // A tick is ignored while an earlier refresh is unfinished. The timer is stopped
                // during the refresh and started again afterwards, so the next interval counts
                // from the end of the refresh. The null-conditional calls tolerate ValidatorTimer
                // being cleared while the handler waits.
                if (CurrentTick == null || CurrentTick.IsCompleted)
                {
                    ValidatorTimer?.Stop();
                    CurrentTick = GetUserNotificationsNumber();
                    await CurrentTick;
                    ValidatorTimer?.Start();
                }
            };
            ValidatorTimer.Start();
        }

        /// <summary>
        /// Without a current session nothing is loaded and nothing is raised.
        /// </summary>
        public async Task GetNotifications(bool shouldWipe = false)
        {
            if (SessionHandler.CurrentSession == null)
            {
                return;
            }
            try
            {
                IsLoading = true;

                // A wipe empties the list and returns paging to the first page, so the query
                // starts again at offset 0.
                if (shouldWipe)
                {
                    NotificationDocumentWrappers.Clear();
                    Skip = 0;
                    Page = 0;
                }

                // The query runs through Task.Run with the current filters, Limit and Skip; the
                // results are used back on the calling context.
                var notificationDocuments = await Task.Run(() => NotificationManager
                .GetUserNotifications(SessionHandler.CurrentSession.UserId, StartDate, EndDate, ShowOnlyRead, ShowOnlyUnread, Limit, Skip)
                .OrderBy(x => x.DateTime));

                // Results are sorted oldest first and each one is inserted at index 0, so the
                // newest ends up on top. For example, times t1 < t2 < t3 are inserted t1, t2, t3,
                // which leaves the list t3, t2, t1.
                foreach (var notificationDocument in notificationDocuments.OrderBy(x => x.DateTime))
                {
                    // Ids already in the list are skipped, so overlapping pages or repeated loads
                    // add no duplicates.
                    if (!NotificationDocumentWrappers.Where(x => x.NotificationDocument.Id == notificationDocument.Id).Any())
                    {
                        var newNotificationDocumentWrapper = new NotificationDocumentWrapper()
                        {
                            NotificationDocument = notificationDocument,
                        };
                        // Each insert waits 100 ms, so items appear one at a time; a page of 10
                        // new items takes about a second.
                        await Task.Delay(100);
                        NotificationDocumentWrappers.Insert(0, newNotificationDocumentWrapper);
                    }
                }
                // The unread count is refreshed only after a successful load; the catch path skips
                // it.
                await GetUserNotificationsNumber();
                IsLoading = false;
            }
            catch (Exception)
            {
                // On any failure the load stops, loading is switched off and a generic error alert
                // is sent; the items inserted before the failure stay in the list.
                IsLoading = false;
                NotificationAlert.NotificationAlertManager.Send(string.Empty, Properties.Resources.Default_Messages_DialogHostError_Snackbar, NotificationType.Error);
            }
            // Runs on both paths. It resets loading, raises the list and loading properties, and
            // re-evaluates the two commands that depend on list contents.
            IsLoading = false;
            NotifyPropertyChanged(nameof(NotificationDocumentWrappers));
            NotifyPropertyChanged(nameof(IsLoading));
            ClearAllCommand.RaiseCanExecuteChanged();
            LoadMoreNotificationsCommand.RaiseCanExecuteChanged();
        }

        private async Task GetUserNotificationsNumber()
        {
            // The call is synchronous despite the async signature, and it needs CurrentSession to
            // be set.
            var count = NotificationManager.GetUserNotificationsNumber(SessionHandler.CurrentSession.UserId);
            // The count is assigned only when it differs, which avoids raising the change
            // notification for an unchanged value.
            if (count != NotificationDocumentsCount)
            {
                NotificationDocumentsCount = count;
            }
        }

        public bool CanReadNotification(NotificationDocumentWrapper notificationDocumentWrapper)
        {
            // Refuses null wrappers, wrappers without a document, and notifications the current
            // user has already read.
            return notificationDocumentWrapper != null && notificationDocumentWrapper.NotificationDocument != null && !notificationDocumentWrapper.HasBeenRead;
        }

        public void ReadNotification(NotificationDocumentWrapper notificationDocumentWrapper)
        {
            // The current user's id is also added to the local ReadBy list, so HasBeenRead turns
            // true without reloading.
            NotificationManager.ReadNotification(notificationDocumentWrapper.NotificationDocument);
            notificationDocumentWrapper.NotificationDocument.ReadBy.Add(AuthenticationHelper.CurrentUser.Id);

            // In unread-only mode the read item no longer matches the filter, so it is removed and
            // the count is decremented locally instead of being queried again.
            if (ShowOnlyUnread)
            {
                NotificationDocumentWrappers.Remove(notificationDocumentWrapper);
                NotificationDocumentsCount--;
            }
            // HasBeenRead is computed, so views that still show this wrapper need this explicit
            // notification to update.
            notificationDocumentWrapper.NotifyPropertyChanged(nameof(notificationDocumentWrapper.HasBeenRead));
        }

        public bool CanClearAll()
        {
            // Same test as HasBeenRead, run over every listed wrapper: true when at least one is
            // unread.
            return NotificationDocumentWrappers.Any(x => !x.NotificationDocument.ReadBy.Contains(AuthenticationHelper.CurrentUser.Id));
        }

        public void ClearAll()
        {
            // ToList takes a snapshot first, because ReadNotification can remove wrappers from
            // NotificationDocumentWrappers, and changing an ObservableCollection while enumerating
            // it throws.
            foreach (var notificationDocument in NotificationDocumentWrappers.Where(x => !x.HasBeenRead).ToList())
            {
                ReadNotification(notificationDocument);
            }
        }

        private bool CanOpenNotificationAttachment(NotificationDocument notificationDocument)
        {
            // Enabled only when a path is set and the file exists at the moment CanExecute is
            // evaluated; ZlpIOHelper handles long paths.
            return notificationDocument != null && notificationDocument.AttachmentPath != null && ZlpIOHelper.FileExists(notificationDocument.AttachmentPath);
        }

        private void OpenNotificationAttachment(NotificationDocument notificationDocument)
        {
            try
            {
                // The file path is handed to Process.Start. Any exception is caught and ignored,
                // so nothing is reported when the file cannot be opened.
                Process.Start(notificationDocument.AttachmentPath);
            }
            catch (Exception) { }
        }

        private bool CanPerformNotificationAction(NotificationDocumentWrapper notificationDocumentWrapper)
        {
            // Requires a wrapper with a non-null, non-zero ActionType and EntityId. Each branch
            // below relies on this when it reads EntityId.Value.
            return notificationDocumentWrapper != null && !notificationDocumentWrapper.NotificationDocument.ActionType.IsNullOrZero() && !notificationDocumentWrapper.NotificationDocument.EntityId.IsNullOrZero();
        }

        private void PerformNotificationAction(NotificationDocumentWrapper notificationDocumentWrapper)
        {
            // The branches are separate if statements compared against one ActionType value, so at
            // most one of them runs.
            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.OpenRequirement)
            {
                if (!RequirementModel.IsUnavailable(notificationDocumentWrapper.NotificationDocument.EntityId.Value))
                {
                    int requirementId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    // Unavailable requirements open in the view window and the others in the edit
                    // window; both are fixed at 1000 by 560.
                    DynaWindow dynaWindow = RequirementsViewListViewModel.GetEditWindow(requirementId);
                    dynaWindow.SetStaticDimensions(1000, 560);
                    WindowsManager.OpenWindow(dynaWindow, "Requirements.RequirementEdit.Title.Label");
                }
                else
                {
                    int requirementId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    var dynaWindow = RequirementsViewListViewModel.GetViewWindow(requirementId);
                    dynaWindow.SetStaticDimensions(1000, 560);
                    WindowsManager.OpenWindow(dynaWindow, "Requirements.RequirementView.Title.Label");
                }
            }

            // Same choice for purchase requests: the edit window when available, otherwise the
            // view window, with no fixed dimensions.
            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.OpenPurchaseRequest)
            {
                if (!PurchaseRequestModel.IsUnavailable(notificationDocumentWrapper.NotificationDocument.EntityId.Value))
                {
                    int purchaseRequestId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    WindowsManager.OpenWindow(PurchaseRequestsViewListViewModel.GetEditWindow(purchaseRequestId), "PurchaseRequests.PurchaseRequestEdit.Title.Label");
                }
                else
                {
                    int purchaseRequestId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    WindowsManager.OpenWindow(PurchaseRequestsViewListViewModel.GetViewWindow(purchaseRequestId), "PurchaseRequests.PurchaseRequestView.Title.Label");
                }
            }

            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.OpenPrototype)
            {
                if (!notificationDocumentWrapper.NotificationDocument.EntityId.IsNullOrZero())
                {
                    int prototypeId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;
                    WindowsManager.OpenWindow(Prototypes.PrototypesViewListViewModel.GetViewWindow(prototypeId), "Entities.Prototype.Properties.History.Label");
                }
            }

            // Requeues a stored connection request by copying its row. The source is read with
            // AsNoTracking, so the modified object is added as a new entity rather than tracked as
            // the original.
            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.RetryDynaConnection)
            {
                if (!notificationDocumentWrapper.NotificationDocument.EntityId.IsNullOrZero())
                {
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no row has that id, and the exception leaves this method
                        // before the notification is marked read.
                        DynaConnection newDynaConnection = databaseContext.DynaConnections.AsNoTracking().Where(x => x.Id == notificationDocumentWrapper.NotificationDocument.EntityId.Value).First();
                        newDynaConnection.Id = 0;  //// Para que sea un insert y no un update
                        // The copy is reset to unread, unprocessed and without an error, so it is
                        // stored as a fresh request.
                        newDynaConnection.Read = false;
                        newDynaConnection.Processed = false;
                        newDynaConnection.ErrorMessage = string.Empty;

                        databaseContext.DynaConnections.Add(newDynaConnection);
                        int result = databaseContext.SaveChanges();

                        // A success alert naming the copied DynaConnectClass is sent when
                        // SaveChanges returns anything other than -1.
                        if (result != -1)
                        {
                            NotificationAlert.NotificationAlertManager.Send(newDynaConnection.DynaConnectClass, Properties.Resources.Settings_Items_Advanced_ComboBoxItemsIds_RequirementsStatus_RequestMade, NotificationType.Success);
                        }
                    }
                }
            }

            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.OpenInboundProductTransaction)
            {
                if (!notificationDocumentWrapper.NotificationDocument.EntityId.IsNullOrZero())
                {
                    int inboundProductTransactionId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    DynaInboundProductTransactionsEditableListViewModel.OpenDynaInboundProductTransactionEditWindow(inboundProductTransactionId, true);
                }
            }

            if (notificationDocumentWrapper.NotificationDocument.ActionType == (int)NotificationActionType.OpenOutboundProductTransaction)
            {
                if (!notificationDocumentWrapper.NotificationDocument.EntityId.IsNullOrZero())
                {
                    int outboundProductTransactionId = notificationDocumentWrapper.NotificationDocument.EntityId.Value;

                    DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(outboundProductTransactionId);
                }
            }
            // Every action finishes by marking the notification read, even when no branch matched;
            // in unread-only mode this also removes it from the list.
            ReadNotification(notificationDocumentWrapper);
        }

        private bool CanLoadMoreNotifications()
        {
            // Loading more is offered only after at least one page has produced items.
            return NotificationDocumentWrappers != null && NotificationDocumentWrappers.Any();
        }

        private async Task LoadMoreNotifications()
        {
            // Advances one page. With Limit 10, the first call sets Page 1 and Skip 10, and the
            // next sets Page 2 and Skip 20.
            Page++;
            Skip = Limit * Page;
            await GetNotifications();
        }

        private void Close()
        {
            // Does nothing when the view model was constructed without a close action.
            if (_close != null)
            {
                _close();
            }
        }

        private async Task Filter()
        {
            // Applies the current dates and read filters from the first page, discarding what is
            // listed.
            await GetNotifications(true);
        }
        #endregion
    }

    /// <summary>
    /// Wraps one NotificationDocument with values computed for display; every member reads
    /// NotificationDocument, so it has to be set first.
    /// </summary>
    public class NotificationDocumentWrapper : BaseViewItem
    {
        public NotificationDocument NotificationDocument { get; set; }

        public bool HasBeenRead
        {
            get
            {
                // Computed on every read from ReadBy and the current user, so a change to ReadBy
                // shows only after the property is raised.
                return NotificationDocument.ReadBy.Contains(AuthenticationHelper.CurrentUser.Id);
            }
        }

        public string FormattedDateTime
        {
            get
            {
                // In this custom format the "/" is replaced by the current culture's date
                // separator.
                return NotificationDocument.DateTime.ToString("dd/MM/yyyy");
            }
        }

        public string Age
        {
            get
            {
                // The age is measured from the local clock each time the property is read. Only
                // the largest fitting unit is shown, truncated: 90 seconds gives "(1m)" and 30
                // hours gives "(1d)". A date in the future yields a negative span, which falls
                // into the seconds case, for example "(-5s)".
                TimeSpan output = DateTime.Now - NotificationDocument.DateTime;

                if (output.TotalSeconds < 60)
                {
                    return string.Format("({0}s)", output.Seconds);
                }
                else if (output.TotalMinutes < 60)
                {
                    return string.Format("({0}m)", (int)output.TotalMinutes);
                }
                else if (output.TotalHours < 24)
                {
                    return string.Format("({0}h)", (int)output.TotalHours);
                }
                else
                {
                    return string.Format("({0}d)", (int)output.TotalDays);
                }
            }
        }

        private User _senderUser;
        public User SenderUser
        {
            get
            {
                // The sender is looked up once in the authentication database and cached. If no
                // user matches, FirstOrDefault leaves null, so the lookup runs again on every
                // read.
                if (_senderUser == null)
                {
                    using (AuthenticationDatabaseContainer databaseContext = new AuthenticationDatabaseContainer())
                    {
                        _senderUser = databaseContext.Users.FirstOrDefault(x => x.Id == NotificationDocument.SenderUserId);
                    }
                }
                return _senderUser;
            }
        }
    }
}
