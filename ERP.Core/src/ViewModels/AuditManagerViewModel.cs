/*
 * Backs an audit browsing screen. The filter inputs are table, record id, user and date range.
 * GetQueryResults turns them into a MongoDB filter and reads the matching audit documents newest
 * first. LoadAudits runs that query off the UI thread, cancels any load still in flight and fills
 * AuditList. A separate list of audits, passed to the constructor, drives the comparison side: its
 * two earliest entries by DateTime supply the headers and pretty-printed JSON for the old and new
 * panes, which the view re-reads when Select raises change notifications. ChangeView and Search
 * forward to DiffViewer, which must be assigned before they run.
 */
using DiffPlex.Wpf.Controls;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class AuditManagerViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on demand by the CancellationTokenSource getter. LoadAudits cancels, disposes
        /// and nulls it when a newer load starts, so each load gets a fresh source.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        Dictionary<string, string> _tablesComboItems;
        bool _isDevelopment;
        UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        bool _isLoading;
        string _selectedTableName;
        int? _currentId;
        int? _userId;
        DateTime? _datefrom;
        DateTime? _dateto;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }
        public Dictionary<string, string> TablesComboItems
        {
            get
            {
                if (_tablesComboItems == null)
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _tablesComboItems = IsDevelopment ? db.GetEntityTypesComboItemsDev() : db.GetEntityTypesComboItems();
                return _tablesComboItems;
            }
        }
        public bool IsDevelopment
        {
            get => _isDevelopment;
            set {
                _isDevelopment = value;
                // Dropping the cached items makes the next TablesComboItems read query the
                // database again, choosing the development or normal list by the new flag. The
                // notification below triggers that read.
                _tablesComboItems = null;
                NotifyPropertyChanged(nameof(IsDevelopment));
                NotifyPropertyChanged(nameof(TablesComboItems));
            }
        }
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                return _usersDynaSearchListViewModel;
            }
        }
        public DiffViewer DiffViewer { get; set; }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        public string SelectedTableName
        {
            get => _selectedTableName;
            set
            {
                _selectedTableName = value;
                NotifyPropertyChanged(nameof(SelectedTableName));
                // Table and user both take part in CanFilterCommandAction, so the Filter command's
                // enabled state is re-evaluated on every change.
                FilterCommand.RaiseCanExecuteChanged();
            }
        }
        public int? CurrentId
        {
            get => _currentId;
            set
            {
                _currentId = value;
                NotifyPropertyChanged(nameof(CurrentId));
            }
        }
        public string MixedFilterString { get; set; }
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                NotifyPropertyChanged(nameof(UserId));
                FilterCommand.RaiseCanExecuteChanged();
            }
        }
        public string OldTextHeader
        {
            get
            {
                // Ordering ascending by DateTime makes element 0 the earliest selected audit and
                // element 1 the second earliest. With three or more selected, later audits are not
                // shown.
                if (selectedItems?.Count >= 1)
                {
                    return selectedItems.OrderBy(x => x.DateTime).ToList()[0]?.LocalDate.ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        public string NewTextHeader
        {
            get
            {
                if (selectedItems?.Count >= 2)
                {
                    return selectedItems.OrderBy(x => x.DateTime).ToList()[1]?.LocalDate.ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        public string OldValuesJsonString
        {
            get
            {
                // Old values need at least two audits. With a single one, the old pane stays an
                // empty object and that audit appears only on the new side.
                if (selectedItems?.Count > 1)
                {
                    return formattingJson(selectedItems.OrderBy(x => x.DateTime).ToList()[0]?.NewValues.ToJson());
                }
                else
                {
                    return "{}";
                }
            }
        }
        public string NewValuesJsonString
        {
            get
            {
                if (selectedItems?.Count == 1)
                {
                    return formattingJson(selectedItems.OrderBy(x => x.DateTime).ToList()[0]?.NewValues.ToJson());
                }
                else if (selectedItems?.Count >= 2)
                {
                    return formattingJson(selectedItems.OrderBy(x => x.DateTime).ToList()[1]?.NewValues.ToJson());
                }
                else
                {
                    return "{}";
                }
            }
        }
        public DateTime? DateFrom
        {
            get => _datefrom;
            set
            {
                if (_datefrom != value)
                    _datefrom = value;
                // Without a table or user, both dates must be set before filtering is allowed, so
                // each date change re-evaluates the command. No property change is raised for the
                // date itself.
                FilterCommand.RaiseCanExecuteChanged();
            }
        }
        public DateTime? DateTo
        {
            get => _dateto;
            set
            {
                if (_dateto != value)
                    _dateto = value;
                FilterCommand.RaiseCanExecuteChanged();
            }
        }
        ObservableCollection<Audit> _auditList;
        public ObservableCollection<Audit> AuditList
        {
            get
            {
                if (_auditList == null)
                    _auditList = new ObservableCollection<Audit>();
                return _auditList;
            }
        }
        DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand
        {
            get
            {
                if (_filterCommand == null)
                    _filterCommand = new DelegateCommand(param => FilterCommandAction(param), param => CanFilterCommandAction(param));
                return _filterCommand;
            }
        }
        DelegateCommand _changeViewCommand;
        public DelegateCommand ChangeViewCommand
        {
            get
            {
                if (_changeViewCommand == null)
                    _changeViewCommand = new DelegateCommand(param => ChangeView());
                return _changeViewCommand;
            }
        }
        DelegateCommand _searchCommand;
        public DelegateCommand SearchCommand
        {
            get
            {
                if (_searchCommand == null)
                    _searchCommand = new DelegateCommand(param => Search(param));
                return _searchCommand;
            }
        }
        /// <summary>
        /// Audits chosen for comparison, supplied by the constructor. The header and JSON
        /// properties order it by DateTime again on every read.
        /// </summary>
        List<Audit> selectedItems;
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        DelegateCommand _selectCommand;
        public DelegateCommand SelectCommand
        {
            get
            {
                if (_selectCommand == null)
                    _selectCommand = new DelegateCommand(param => Select());
                return _selectCommand;
            }
        }
        public AuditManagerViewModel(List<Audit> Items): base(true)
        {
            selectedItems = Items;
        }
        public async Task LoadAudits()
        {
            // A token other than None means an earlier load has not finished. Cancelling its
            // source makes that load drop its results, and nulling the field lets the getter hand
            // this load a new source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            AuditList.Clear();

            // Set through the main window's dispatcher so bound controls update on the UI thread.
            // When there is no main window, the flag is not changed.
            Application.Current.MainWindow?.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            // Short pause after taking the new token, so a load replaced during the pause is
            // cancelled before its query starts.
            await Task.Delay(200);

            try
            {
                var results = await _loadAudits(token);
                // A newer LoadAudits call cancelled this token while the query ran, so AuditList
                // and IsLoading are left to that newer call.
                if (token.IsCancellationRequested)
                    return;
                 
                foreach (var result in results)
                    AuditList.Add(result);

                // Resetting to None tells the next LoadAudits call that nothing is in flight, so
                // it will not cancel a finished source.
                _currentCancellationToken = CancellationToken.None;

                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;

                    NotifyPropertyChanged(nameof(AuditList));
                });
            }
            catch (Exception ex)
            {
                // Any failure only clears the loading flag. This includes the cancellation
                // Task.Run reports when its token was cancelled before the work started.
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }

        private async Task<List<Audit>> _loadAudits(CancellationToken _currentCancellationToken)
        {
            // The token only keeps the work from starting. Once GetQueryResults runs, it finishes,
            // and LoadAudits discards the result if the load was cancelled.
            var items = await Task.Run(() => GetQueryResults(), _currentCancellationToken);
            return items;
        }

        public List<Audit> GetQueryResults()
            {
            // Each input adds a condition only when set, and all conditions are joined with And,
            // so empty inputs widen the search.
            List<FilterDefinition<Audit>> filterDefinitions = new List<FilterDefinition<Audit>>();
            if (!string.IsNullOrEmpty(SelectedTableName))
                filterDefinitions.Add(Builders<Audit>.Filter.Eq(r => r.TableName, SelectedTableName));
            if (!(CurrentId.IsNullOrZero()))
            {
                // Equality against the one-field document {id: CurrentId} compares the whole
                // embedded document, so a key document with further fields does not match.
                var keyId = new BsonDocument();
                keyId.Add("id", CurrentId.Value);
                filterDefinitions.Add(Builders<Audit>.Filter.Eq(r => r.KeyValues, keyId));
            }
            if (!UserId.IsNullOrZero())
                filterDefinitions.Add(Builders<Audit>.Filter.Eq(r => r.UserId, UserId.Value));
            if (DateFrom.HasValue)
                filterDefinitions.Add(Builders<Audit>.Filter.Gte(r => r.DateTime, DateFrom.Value));
            if (DateTo.HasValue)
                filterDefinitions.Add(Builders<Audit>.Filter.Lte(r => r.DateTime, DateTo.Value.Date.AddDays(1).AddTicks(-1)));
            var filter = Builders<Audit>.Filter.And(filterDefinitions.ToArray());

            // Runs on a worker thread through _loadAudits and reads the filter properties from
            // there.
            var audits = AuditsManager.PrettyDb.GetCollection<Audit>(AuditsManager.CollectionName).Find(filter).SortByDescending(audit => audit.DateTime).ToList();

            foreach (var audit in audits)
            {
                // Looks up the resource entry EntityTypes.<TableName>.Label and passes it to
                // App.Resources.GetByKey. When that entry is missing, the raw table name is passed
                // instead.
                audit.TableNameTranslated = App.Resources.GetByKey(Core.Properties.Resources.ResourceManager.GetString("EntityTypes." + audit.TableName + ".Label") ?? audit.TableName);
            }

            return audits;
        }

        /// <summary>
        /// Tracks whether it is inside a string by counting double quotes: an odd count means
        /// inside, where every character is copied as is. Outside strings, { raises the indent and
        /// starts a new line, and a comma or [ starts a new line at the current indent. A } lowers
        /// the indent without a line break, spaces are dropped and : becomes " : ". For example,
        /// {"a": 1, "b": 2} becomes {, newline, tab, "a" : 1, comma, newline, tab, "b" : 2}.
        /// </summary>
        public string formattingJson(string jsonText)
        {
            string Formateado = "";
            int NivelIdentacion = 0;
            int TotalCorchetes = 0;

            foreach (char s in jsonText)
            {
                if (s == '"')
                {
                    TotalCorchetes++;
                    Formateado += s.ToString();
                }
                else if (TotalCorchetes % 2 == 0 && s == '{')
                {
                    NivelIdentacion++;
                    Formateado += s.ToString() + "\n" + String.Join("", Enumerable.Repeat("\t", NivelIdentacion));
                }
                else if (TotalCorchetes % 2 == 0 && s == '}')
                {
                    NivelIdentacion--;
                    Formateado += s.ToString();
                }
                else if (TotalCorchetes % 2 == 0 && (s == '{' || s == ',' || s == '['))
                {
                    Formateado += s.ToString() + "\n" + String.Join("", Enumerable.Repeat("\t", NivelIdentacion));
                    continue;
                }
                else if (TotalCorchetes % 2 == 0 && s == ' ')
                {
                    Formateado = Formateado ?? "";
                }
                else if (TotalCorchetes % 2 == 0 && s == ':')
                {
                    Formateado += (" " + s.ToString()) + " ";
                }
                else
                {
                    Formateado += s.ToString();
                }

            }
            return Formateado;
        }

        public bool CanFilterCommandAction(object param)
        {
            // Disabled only when there is no table, no user and an incomplete date range. With
            // only DateFrom set it stays disabled until DateTo is set, while any table or user
            // enables it regardless of dates.
            return !(string.IsNullOrWhiteSpace(SelectedTableName) && UserId.IsNullOrZero() && ((DateFrom.HasValue && !DateTo.HasValue) || !DateFrom.HasValue));
        }

        public void FilterCommandAction(object param)
        {
            // Nulling the backing field makes LoadAudits' first AuditList access create a fresh
            // collection, which the final AuditList notification hands to bindings. The load is
            // started without awaiting.
            _auditList = null;
            LoadAudits();
        }

        public bool IsSideBySide => DiffViewer != null && DiffViewer.IsSideBySide;

        public void ChangeView()
        {
            // Toggles between side-by-side and inline layout and re-raises IsSideBySide so bound
            // controls follow.
            if (!DiffViewer.IsSideBySide)
            {
                DiffViewer.ShowSideBySide();
                NotifyPropertyChanged(nameof(IsSideBySide));
            }
            else
            {
                DiffViewer.ShowInline();
                NotifyPropertyChanged(nameof(IsSideBySide));
            }
        }

        public void Search(object param)
        {
            // The parameter picks the pane, "Old" or "New", and any other value does nothing. An
            // empty search string or empty pane text skips the search.
            switch (param.ToString())
            {
                case "Old":
                    if (!string.IsNullOrEmpty(MixedFilterString) && !string.IsNullOrEmpty(DiffViewer.OldText))
                        DiffViewer.searchOld(MixedFilterString);
                    break;
                case "New":
                    if (!string.IsNullOrEmpty(MixedFilterString) && !string.IsNullOrEmpty(DiffViewer.NewText))
                        DiffViewer.searchNew(MixedFilterString);
                    break;
            }
        }
        public void Select()
        {
            // All four values are recomputed from selectedItems on each read, so raising them is
            // how the view picks up a changed selection.
            NotifyPropertyChanged(nameof(OldTextHeader));
            NotifyPropertyChanged(nameof(NewTextHeader));
            NotifyPropertyChanged(nameof(OldValuesJsonString));
            NotifyPropertyChanged(nameof(NewValuesJsonString));
        }
    }

}
