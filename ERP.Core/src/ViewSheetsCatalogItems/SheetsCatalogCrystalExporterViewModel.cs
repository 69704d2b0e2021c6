/*
 * View model for a window that finds sheet catalogs, exports the chosen ones to files and emails
 * each file to its customer. The filter properties feed GetQueryResults, which GetCatalogRows runs
 * off the UI thread into SheetsCatalogItems, cancelling any load still in flight through the
 * shared CancellationTokenSource. PrepareExport turns every selected row into an ExporterFileItem
 * in GeneratedFilePaths, filling in its file path and mail recipients. The send commands build a
 * mail per item through SheetsCatalogModel, either silently or through a mail dialog, and drop
 * each item from GeneratedFilePaths once it is sent and logged. Command availability is refreshed
 * on each validation tick and whenever Subject or Body changes.
 */
#region

using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

#endregion

namespace ERP.Core.ViewSheetsCatalogItems
{
    public class SheetsCatalogCrystalExporterViewModel : BaseViewModel
    {
        private DelegateCommand _prepareExportCommand;
        private DelegateCommand _openAttachmentCommand;
        private DelegateCommand _getCatalogRowsCommand;
        private DelegateCommand _sendToAllCustomerCommand;
        private DelegateCommand _sendToCustomerCommand;
        private DelegateCommand _changeRadioButtonSelectedIndexCommand;
        /// <summary>
        /// Token of the load GetCatalogRows is running. CancellationToken.None means no load is
        /// pending, and it is reset to None once a load has filled the list.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private CustomersSearchListViewModel _customersSearchListViewModel;

        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _commercialsComboItems;

        private int? _customerId;
        private int? _qualityId;
        private int? _fluteDefinitionId;
        private string _description;
        private DateTime? _effectiveDate;
        private DateTime? _expirationDate;
        private int? _salesAgentId;
        private int? _commercialId;

        private bool _onlyShowActives;
        private bool _showNextValidSheetCatalog;
        private bool _filterByDates;

        private CancellationTokenSource _cancellationTokenSource;

        private bool _isLoading;
        private bool _selectAll;

        private ObservableCollection<SheetsCatalogItem> _sheetsCatalogItems;
        private ObservableCollection<ExporterFileItem> _generatedFilePaths;

        /// <summary>
        /// Ids handed in by the caller. GetQueryResults matches on them instead of the filters when
        /// asked to load the current ids.
        /// </summary>
        private List<int> _currentIds;

        /// <summary>
        /// Default mail subject and body read from application settings. Both send paths pass them
        /// to SheetsCatalogModel.BuildEmail, and most can-send checks need both to be non-empty.
        /// </summary>
        private string _subject = AppSettings.GetValue("MailSettings.SalesCatalogExporter:Subject");
        private string _body = AppSettings.GetValue("MailSettings.SalesCatalogExporter:Body");

        /// <summary>
        /// Declared with new to hide a base-class member of the same name. It is enabled only while
        /// at least one catalog row is selected.
        /// </summary>
        public new DelegateCommand PrepareExportCommand =>
            _prepareExportCommand ?? (_prepareExportCommand = new DelegateCommand(param => PrepareExport(), param => CanPrepareExport()));

        public DelegateCommand OpenAttachmentCommand =>
            _openAttachmentCommand ?? (_openAttachmentCommand = new DelegateCommand(param => OpenAttachment(param as ExporterFileItem)));

        public DelegateCommand GetCatalogRowsCommand =>
            _getCatalogRowsCommand ?? (_getCatalogRowsCommand = new DelegateCommand(param => GetCatalogRows()));

        public DelegateCommand SendToAllCustomerCommand =>
            _sendToAllCustomerCommand ?? (_sendToAllCustomerCommand = new DelegateCommand(param => SendToAllCustomer(), param => CanSendToAllCustomer()));

        /// <summary>
        /// The command parameter is the row's ExporterFileItem, so can-execute is evaluated per
        /// item.
        /// </summary>
        public DelegateCommand SendToCustomerCommand =>
            _sendToCustomerCommand ?? (_sendToCustomerCommand = new DelegateCommand(async param => SendToCustomerAsync(param as ExporterFileItem), param => CanSendToCustomer(param as ExporterFileItem)));

        public DelegateCommand ChangeRadioButtonSelectedIndexCommand =>
            _changeRadioButtonSelectedIndexCommand ?? (_changeRadioButtonSelectedIndexCommand = new DelegateCommand(param => ChangeRadioButtonSelectedIndex(param)));

        /// <summary>
        /// Created on first read with this view model's Window.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                // Loaded once, on first read, from non-deleted sales agents, keyed by id and shown
                // as "Code - Description". The cached dictionary is never reset while this
                // instance lives.
                if (_salesAgentsComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return _salesAgentsComboItems;
            }
        }

        public Dictionary<int, string> CommercialsComboItems
        {
            get
            {
                // Same lazy, one-time load as SalesAgentsComboItems, but for non-deleted
                // commercials.
                if (_commercialsComboItems == null)
                {
                    using (var commercialModel = new CommercialModel())
                    {
                        _commercialsComboItems = commercialModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return _commercialsComboItems;
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? QualityId
        {
            get => _qualityId;
            set
            {
                _qualityId = value;
                NotifyPropertyChanged(nameof(QualityId));
            }
        }

        public int? FluteDefinitionId
        {
            get => _fluteDefinitionId;
            set
            {
                _fluteDefinitionId = value;
                NotifyPropertyChanged(nameof(FluteDefinitionId));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        public DateTime? EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                // A value is kept only if ExpirationDate is unset, or if it lies between now and
                // ExpirationDate. Otherwise the field becomes null. With ExpirationDate ten days
                // ahead, a value of yesterday or of eleven days ahead is stored as null. With no
                // ExpirationDate, even a past date is kept.
                if (ExpirationDate is { } 
                    && value is { } && value <= ExpirationDate && value >= DateTime.Now
                    || ExpirationDate is null)
                {
                    _effectiveDate = value;
                }
                else
                {
                    _effectiveDate = null;
                }

                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        public DateTime? ExpirationDate
        {
            get => _expirationDate;
            set
            {
                // A value is kept if EffectiveDate is unset or the value is not earlier than
                // EffectiveDate. Otherwise, including a null value, the field becomes null.
                if (EffectiveDate is { } && value is { } && value >= EffectiveDate
                    || EffectiveDate is null)
                {
                    _expirationDate = value;
                }
                else
                {
                    _expirationDate = null;
                }

                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged(nameof(SalesAgentId));
            }
        }

        public int? CommercialId
        {
            get => _commercialId;
            set
            {
                _commercialId = value;
                NotifyPropertyChanged(nameof(CommercialId));
            }
        }


        public bool OnlyShowActives
        {
            get => _onlyShowActives;
            set
            {
                _onlyShowActives = value;
                NotifyPropertyChanged(nameof(OnlyShowActives));
            }
        }

        public bool ShowNextValidSheetsCatalog
        {
            get => _showNextValidSheetCatalog;
            set
            {
                _showNextValidSheetCatalog = value;
                NotifyPropertyChanged(nameof(ShowNextValidSheetsCatalog));
            }
        }

        public bool FilterByDates
        {
            get => _filterByDates;
            set
            {
                _filterByDates = value;
                NotifyPropertyChanged(nameof(FilterByDates));
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            // Created on demand. GetCatalogRows disposes the source and nulls the field after
            // cancelling, so the next read yields a fresh source with an uncancelled token.
            get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
            set => _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                // Pushes the new value to every row already in SheetsCatalogItems. Rows added
                // later keep their own IsSelected.
                _setIsSelectedToAll();
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        public ObservableCollection<SheetsCatalogItem> SheetsCatalogItems  =>
            _sheetsCatalogItems ?? (_sheetsCatalogItems = new ObservableCollection<SheetsCatalogItem>());

        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;

                // Enable and disable in line with the rest of commands
                SendToAllCustomerCommand.RaiseCanExecuteChanged();
                SendToCustomerCommand.RaiseCanExecuteChanged();

                NotifyPropertyChanged(nameof(Subject));
            }
        }

        public string Body
        {
            get => _body;
            set
            {
                _body = value;

                // Enable and disable in line with the rest of commands
                SendToAllCustomerCommand.RaiseCanExecuteChanged();
                SendToCustomerCommand.RaiseCanExecuteChanged();

                NotifyPropertyChanged(nameof(Body));
            }
        }

        public ObservableCollection<ExporterFileItem> GeneratedFilePaths => _generatedFilePaths ?? (_generatedFilePaths = new ObservableCollection<ExporterFileItem>());

        /// <summary>
        /// OnlyShowActives starts true so the initial filter matches radio option "0".
        /// </summary>
        public SheetsCatalogCrystalExporterViewModel(List<int> currentIds) : base(true)
        {
            _currentIds = currentIds;
            OnlyShowActives = true;
        }

        public override async void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            // Asks whether to load only the rows whose ids were handed to the constructor.
            var confirm = await DialogManager.ShowMessageAsync((MetroWindow)Window,
                Resources.Default_Messages_Warning_Label,
                Resources.Entities_SalesCatalogRows_LoadSalesCatalogRowsFromUnderlyingList_Label,
                MessageDialogStyle.AffirmativeAndNegative,
                new MetroDialogSettings     { AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text, NegativeButtonText = Resources.Default_Actions_No_Button_Text });

            if (confirm == MessageDialogResult.Affirmative)
            {
                // Not awaited. The window stays responsive while the rows load.
                GetCatalogRows(true);
            }
        }

        /// <summary>
        /// Re-evaluates every command's can-execute on each tick, since row and file selection
        /// changes do not raise it themselves.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            PrepareExportCommand.RaiseCanExecuteChanged();
            OpenAttachmentCommand.RaiseCanExecuteChanged();
            SendToCustomerCommand.RaiseCanExecuteChanged();
            SendToAllCustomerCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }


        public async Task GetCatalogRows(bool loadCurrentIds = false)
        {
            // A previous load is still pending, so its source is cancelled and dropped. The
            // CancellationTokenSource getter then creates a new one below.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Clearing first means SelectAll = false only resets the flag; there are no rows left
            // to deselect.
            SheetsCatalogItems.Clear();
            SelectAll = false;

            // IsLoading is set through the main window's dispatcher. When MainWindow is null the
            // flag is left unchanged.
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });

            // The token is captured before the delay, so a new call arriving during the delay
            // cancels this load.
            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            // A short pause so that rapid repeated requests collapse. A newer call cancels this
            // token during the delay, and the check below then drops this load before it queries.
            await Task.Delay(200);
            if (token.IsCancellationRequested) return;

            try
            {
                // The query runs on a thread-pool thread. The token is checked again afterwards
                // because a newer call may have started meanwhile, and the stale results must not
                // be added.
                var sheetsCatalogQueryResults = await _getSheetsCatalogs(loadCurrentIds, token);
                if (token.IsCancellationRequested) return;

                foreach (var sheetsCatalog in sheetsCatalogQueryResults) SheetsCatalogItems.Add(sheetsCatalog);

                // Marks that no load is pending, so the next call has nothing to cancel.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("SheetsCatalogItems");
                    });
            }
            catch (Exception)
            {
                // Any failure, including TaskCanceledException from Task.Run when the token is
                // already cancelled, only clears the loading indicator and leaves the list empty.
                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name. Task.Run uses the token only to skip
        /// starting the query if it is already cancelled. A query already running is not
        /// interrupted.
        /// </summary>
        private async Task<List<SheetsCatalogItem>>_getSheetsCatalogs(bool loadCurrentIds, CancellationToken _currentCancellationToken)
        {
            var result = await Task.Run(()=>GetQueryResults(loadCurrentIds), _currentCancellationToken);
            return result;
        }

        /// <summary>
        /// Reads the filter properties from a background thread at the moment the query is built.
        /// Each Where is a pass-through when its filter is unset.
        /// </summary>
        public List<SheetsCatalogItem> GetQueryResults(bool loadCurrentIds)
        {
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // Id mode ignores every other filter.
                if (loadCurrentIds)
                    return viewsDbContext.SheetsCatalogsEditableList
                        .Where(x => _currentIds.Contains(x.Id))
                        .ToList();

                var currentDate = DateTime.Today;

                // Example: with SalesAgentId 7, rows match where either agent field is 7. A
                // commercial filter checks all three commercial fields. If OnlyShowActives and
                // ShowNextValidSheetsCatalog were both true, no row could pass, because
                // EffectiveDate cannot be both at most today and after today. The radio options
                // never set both.
                return viewsDbContext.SheetsCatalogsEditableList
                    .Where(x => OnlyShowActives ? (x.EffectiveDate <= currentDate && x.ExpirationDate >= currentDate) : true)
                    .Where(x => ShowNextValidSheetsCatalog ? x.EffectiveDate > currentDate : true)
                    .Where(x => CustomerId .HasValue ? x.CustomerId == CustomerId : true)
                    .Where(x => Description != null && Description != "" ? x.Description.Contains(Description) : true)
                    .Where(x => FluteDefinitionId.HasValue ? x.SheetsCatalogRowItems.Any(y=>y.FluteDefinitionId == FluteDefinitionId) : true)
                    .Where(x => QualityId.HasValue ? x.SheetsCatalogRowItems.Any(y => y.QualityId == QualityId) : true)
                    .Where(x => EffectiveDate.HasValue ? x.EffectiveDate >= EffectiveDate : true)
                    .Where(x => ExpirationDate.HasValue ? x.ExpirationDate <= ExpirationDate : true)
                    .Where(x => SalesAgentId .HasValue ? x.SalesAgentId == SalesAgentId || x.SalesAgent2Id == SalesAgentId: true)
                    .Where(x => CommercialId.HasValue ? x.CommercialId == CommercialId || x.Commercial2Id == CommercialId || x.Commercial3Id == CommercialId  : true)
                    .OrderBy(x => x.EffectiveDate)
                    .ThenBy(x => x.CustomerCode)
                    .ToList();
            }
        }

        public bool CanPrepareExport()
        {
            return SheetsCatalogItems != null && SheetsCatalogItems.Any(x => x.IsSelected);
        }

        public async void PrepareExport()
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });

            // Earlier results are discarded on each run, so files from a previous export are no
            // longer listed for sending.
            GeneratedFilePaths.Clear();

            // Rows are exported one at a time, awaiting each file before the next.
            foreach (var item in SheetsCatalogItems.Where(x => x.IsSelected))
            {
                var exporterFileItem = new ExporterFileItem(item, GetFileName(item), string.Empty);
                exporterFileItem.FilePath = await exporterFileItem.Export();

                // An empty path means the export failed. The row is reported by its customer name
                // and left out of GeneratedFilePaths.
                if (string.IsNullOrEmpty(exporterFileItem.FilePath))
                {
                    NotificationAlertManager.Send(Resources.Entities_CronJob_Properties_AlarmStockFailed_Label, item.CustomerName1, NotificationType.Error);
                }
                else
                {
                    // Addresses are joined with "; ", so two recipients become "first; second". An
                    // empty result gives an empty string.
                    exporterFileItem.Recipients = string.Join("; ", SheetsCatalogModel.GetEmailRecipients(DbContext, item.CustomerId));
                    exporterFileItem.CcRecipients = string.Join("; ", SheetsCatalogModel.GetEmailCcRecipients(DbContext, item.CustomerId));
                    GeneratedFilePaths.Add(exporterFileItem);
                }
            }

            NotifyPropertyChanged(nameof(GeneratedFilePaths));

            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
        }

        /// <summary>
        /// Builds customer name, then effective and expiration dates as ddMMyyyy joined by "-",
        /// then " - " and a yyyyMMddHHmmss timestamp. Two exports of the same row within one second
        /// get the same name.
        /// </summary>
        public static string GetFileName(SheetsCatalogItem sheetsCatalogItem)
        {
            return $"{sheetsCatalogItem.CustomerName1}_{sheetsCatalogItem.EffectiveDate:ddMMyyyy}-{sheetsCatalogItem.ExpirationDate:ddMMyyyy} - {DateTime.Now:yyyyMMddHHmmss}";
        }

        public async void OpenAttachment(ExporterFileItem exporterFileItem)
        {
            // An item without a file is exported on demand behind an indeterminate progress
            // dialog.
            if (string.IsNullOrEmpty(exporterFileItem.FilePath))
            {
                var loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty);
                loader.SetIndeterminate();

                exporterFileItem.FilePath = await exporterFileItem.Export();

                await loader.CloseAsync();
            }

            // Opens the file only if an export produced a path. A failed export opens nothing.
            if (!string.IsNullOrWhiteSpace(exporterFileItem.FilePath))
            {
                Process.Start(exporterFileItem.FilePath);
            }
        }

        public bool CanSendToAllCustomer()
        {
            // When the CustomizedCode check passes, sending needs only generated files, and
            // Subject and Body may be empty.
            if (CustomizedCode.IsCalrafen())
                return GeneratedFilePaths != null && GeneratedFilePaths.Any();

            return GeneratedFilePaths != null && GeneratedFilePaths.Any() && !string.IsNullOrEmpty(Subject) && !string.IsNullOrEmpty(Body);
        }

        public async Task SendToAllCustomer()
        {
            // If no file is checked, every file is sent. Otherwise only the checked ones are.
            var anyChecked = GeneratedFilePaths.Any(x => x.IsSelected);

            var loader = await DialogManager.ShowProgressAsync((MetroWindow)Window, string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {
                // Missing files are exported first, outside the dispatcher call, because Export is
                // awaited.
                foreach (var tmp in GeneratedFilePaths.Where(x => x.IsSelected || !anyChecked))
                    if (string.IsNullOrWhiteSpace(tmp.FilePath))
                        tmp.FilePath = await tmp.Export();

                var errors = new List<ExporterFileItem>();

                // Sending runs on the UI thread because SendToCustomer may raise notifications and
                // removes sent items from the observable GeneratedFilePaths.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // A ToList snapshot is taken because successful sends remove items from
                    // GeneratedFilePaths during the loop.
                    foreach (var item in GeneratedFilePaths.Where(x => x.IsSelected || !anyChecked).ToList())
                    {
                        // Items that fail CanSendToCustomer are skipped and not counted as errors.
                        if (CanSendToCustomer(item))
                        {
                            if (!SendToCustomer(item, true))
                            {
                                errors.Add(item);
                            }
                        }
                    }
                });

                if (errors.Any())
                {
                    foreach (var item in errors)
                    {
                        NotificationAlertManager.Send(item.Item.CustomerName1, Resources.Emails_EmailSend_Error_Label, NotificationType.Error);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception above is swallowed, so the progress dialog is always closed. Items
            // already sent stay removed.
            await loader.CloseAsync();
        }

        public bool CanSendToCustomer(ExporterFileItem param)
        {
            // Same rule as CanSendToAllCustomer, with the extra need for a non-null item outside
            // the CustomizedCode case.
            if (CustomizedCode.IsCalrafen())
                return GeneratedFilePaths != null && GeneratedFilePaths.Any();

            return GeneratedFilePaths != null && GeneratedFilePaths.Any() && param != null && !string.IsNullOrEmpty(Subject) && !string.IsNullOrEmpty(Body);
        }

        public async Task SendToCustomerAsync(ExporterFileItem param)
        {
            // Exports on demand if the item has no file yet, then opens the interactive send.
            if (string.IsNullOrWhiteSpace(param.FilePath))
                param.FilePath = await param.Export();

            SendToCustomer(param);
        }

        public bool SendToCustomer(ExporterFileItem param, bool isSilent = false)
        {
            // The file path may still be empty if the export failed. The mail is built with
            // whatever path the item holds.
            var mailModel = SheetsCatalogModel.BuildEmail(DbContext, param.Item, new List<string> {param.FilePath}, Subject, Body);

            // A null mail model is reported with the missing-recipient message. The method then
            // returns false.
            if (mailModel == null)
            {
                NotificationAlertManager.Send(param.Item.CustomerName1, Resources.Emails_EmailSend_MissingEmailRecipient_Label, NotificationType.Error);
            }

            // Silent mode sends directly without a dialog. Only a confirmed send is logged in the
            // mail history and removed from the list.
            if (mailModel != null && isSilent)
            {
                try
                {
                    var isSent = App.MailSender.Send(mailModel.Entity);
                    if (isSent)
                    {
                        EmailModel.BuildAndSaveMailHistoryItem(mailModel,DbContext);
                        GeneratedFilePaths.Remove(param);
                    }

                    // False here makes SendToAllCustomer report the item as failed.
                    return isSent;
                }
                catch (Exception e)
                {
                    // After a send exception, control falls through to return false.
                    NotificationAlertManager.Send(Resources.Emails_EmailSend_Error_Label, e.Message, NotificationType.Error);
                }
            }
            else if (mailModel != null)
            {
                // Interactive mode shows the prepared mail for the user to edit and send.
                var mailWindow = new MailWindow(mailModel);

                WindowsManager.OpenWindowDialog(mailWindow, Window, Resources.Emails_EmailSend_Title_Label, () =>
                {
                    // The callback logs and removes the item only when the mail view model reports
                    // Sent.
                    var emailSendViewModel = mailWindow.DataContext as EmailSendViewModel;
                    if (emailSendViewModel.Sent)
                    {
                        EmailModel.BuildAndSaveMailHistoryItem(mailModel, DbContext);
                        GeneratedFilePaths.Remove(param);
                    }
                });

                // Returns true as soon as the dialog path is taken, whether or not the user
                // finally sends.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the radio option to filters: "0" shows active catalogs, "1" shows upcoming ones,
        /// "2" filters by the date range. Any other value changes nothing.
        /// </summary>
        private void ChangeRadioButtonSelectedIndex(object param)
        {
            if (param.ToString() == "0")
            {
                OnlyShowActives = true;
                ShowNextValidSheetsCatalog = false;
                FilterByDates = false;

                // EffectiveDate is cleared before ExpirationDate. Both setters store null in this
                // order, so neither clear is rejected by the other date's check.
                EffectiveDate = null;
                ExpirationDate = null;
            }
            if (param.ToString() == "1")
            {
                OnlyShowActives = false;
                ShowNextValidSheetsCatalog = true;
                FilterByDates = false;

                EffectiveDate = null;
                ExpirationDate = null;
            }
            // Date mode keeps any EffectiveDate and ExpirationDate already entered.
            if (param.ToString() == "2")
            {
                OnlyShowActives = false;
                ShowNextValidSheetsCatalog = false;
                FilterByDates = true;
            }
        }

        /// <summary>
        /// Uses a list copy so the ForEach does not enumerate the observable collection directly.
        /// </summary>
        private void _setIsSelectedToAll()
        {
            SheetsCatalogItems.ToList().ForEach(item => { item.IsSelected = SelectAll; });
        }

        #region IDisposable Support

        private bool disposedValue;

        /// <summary>
        /// The base class is disposed first. Only the first call with disposing true releases the
        /// fields here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // The commands are dropped so the lazy getters would rebuild them if read
                    // again.
                    if (_getCatalogRowsCommand != null) _getCatalogRowsCommand = null;

                    if (_prepareExportCommand != null) _prepareExportCommand = null;

                    if (_openAttachmentCommand != null) _openAttachmentCommand = null;

                    if (_sendToAllCustomerCommand != null) _sendToAllCustomerCommand = null;

                    if (_sendToCustomerCommand != null) _sendToCustomerCommand = null;

                    if (_changeRadioButtonSelectedIndexCommand != null) _changeRadioButtonSelectedIndexCommand = null;

                    // This read goes through the getter, which creates the search view model first
                    // if it was never used, and then disposes it.
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
