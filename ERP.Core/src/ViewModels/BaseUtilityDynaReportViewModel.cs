/*
 * Base view model for a report screen that runs a query and streams its rows into Items.
 * BuildReport cancels any build still running, clears Items, shows the loading state, fetches rows
 * from the subclass's GetQueryResults and adds them one at a time. Between rows it checks a
 * per-build cancellation token, so a newer build can stop an older one. Commands are created on
 * first read and re-queried on each validation tick. CanBuildReport runs Validate, which fills
 * both the Errors list and the per-property error map that GetErrors reads.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using FluentValidation;
using FluentValidation.Results;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using SAPBusinessObjects.WPF.Viewer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public abstract class BaseUtilityDynaReportViewModel<ViewItem> : Base.BaseViewModel where ViewItem : BaseViewItem
    {
        private DelegateCommand _undockCommand;
        private DelegateCommand _exportExcelCommand;
        private DelegateCommand _exportCrystalCommand;
        private DelegateCommand _buildReportCommand;
        private UserControl _actions;
        private UserControl _selectableActions;

        /// <summary>
        /// The getter of CancellationTokenSource recreates this source whenever it is null, which
        /// is how BuildReport gets a new source after disposing a cancelled one.
        /// _currentCancellationToken holds the token of the build in progress and goes back to None
        /// when a build ends normally. BuildReport treats any other value as a build still running
        /// that must be cancelled.
        /// </summary>
        protected CancellationTokenSource _cancellationTokenSource;
        public CancellationToken _currentCancellationToken = CancellationToken.None;

        public DelegateCommand UndockCommand
        {
            get
            {
                // The command is created only while CanDispose is false. If it was never created
                // and CanDispose is true, the getter returns null.
                if (_undockCommand == null && !CanDispose)
                {
                    _undockCommand = new DelegateCommand(param => Undock(param));
                }

                return _undockCommand;
            }
        }

        public DelegateCommand ExportExcelCommand
        {
            get
            {
                if (_exportExcelCommand == null)
                {
                    _exportExcelCommand = new DelegateCommand(execute: param => ExportExcel(),
                canExecute: param => CanExportExcel());
                }

                return _exportExcelCommand;
            }
        }

        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                if (_exportCrystalCommand == null)
                {
                    _exportCrystalCommand = new DelegateCommand(execute: param => ExportCrystal(),
                canExecute: param => CanExportCrystal());
                }

                return _exportCrystalCommand;
            }
        }

        public DelegateCommand BuildReportCommand
        {
            get
            {
                if (_buildReportCommand == null)
                {
                    _buildReportCommand = new DelegateCommand(execute: param => BuildReport(),
                canExecute: param => CanBuildReport());
                }

                return _buildReportCommand;
            }
        }

        public virtual UserControl Actions
        {
            get
            {
                if (this._actions == null)
                {
                    // A default actions control is created on first read unless a subclass or
                    // caller has set one.
                    _actions = new UserControls.ApplicationFunctionalities.Templates.EditableListActions();
                }

                return _actions;
            }
            set
            {
                this._actions = value;
                NotifyPropertyChanged("Actions");
            }
        }

        public virtual UserControl SelectableActions
        {
            get
            {
                if (this._selectableActions == null)
                {
                    _selectableActions = new EditableListSelectableActions();
                }

                return _selectableActions;
            }
            set
            {
                this._selectableActions = value;
                NotifyPropertyChanged("SelectableActions");
            }
        }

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
                this._cancellationTokenSource = value;
            }
        }
        private BaseViewExportViewModel<ViewItem> _baseViewExportViewModel;
        public BaseViewExportViewModel<ViewItem> BaseViewExportViewModel
        {
            get
            {
                return this._baseViewExportViewModel;
            }
            set
            {
                this._baseViewExportViewModel = value;
                NotifyPropertyChanged("BaseViewExportViewModel");
            }
        }

        public AbstractValidator<BaseUtilityDynaReportViewModel<ViewItem>> Validator { get; set; }
        public bool IsUndockable { get; set; } = true;
        /// <summary>
        /// InitializeViewModel runs from this base constructor, before any derived constructor
        /// body, and its task is not awaited. The constructor therefore returns once that method
        /// first yields.
        /// </summary>
        public BaseUtilityDynaReportViewModel() : base(true)
        {
            ApplicationFunctionalityString = "UtilityDynaReport";

            InitializeViewModel();
        }
        public abstract Task InitializeViewModel();
        public abstract bool ValidateFilter();
        #region IDataError

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        private readonly Dictionary<string, List<string>> _errorsByPropertyName = new Dictionary<string, List<string>>();

        /// <summary>
        /// Errors holds the whole failure list for display. _errorsByPropertyName holds the
        /// messages per property for GetErrors, and Validate fills both.
        /// </summary>
        private IEnumerable _errors;
        public IEnumerable Errors
        {
            get
            {
                return _errors;
            }
            set
            {
                _errors = value;
                NotifyPropertyChanged("Errors");
                NotifyPropertyChanged("HasErrors");
            }
        }

        public bool HasErrors
        {
            get
            {
                // True only when Errors is non-null and yields at least one element. An empty list
                // counts as no errors.
                return this._errors != null && _errors.GetEnumerator().MoveNext();
            }
        }

        public void AddError(string propertyName, string error)
        {
            // Messages are kept per property without duplicates. Adding a message that is already
            // present changes nothing and raises no event.
            if (!_errorsByPropertyName.ContainsKey(propertyName))
            {
                _errorsByPropertyName[propertyName] = new List<string>();
            }

            if (!_errorsByPropertyName[propertyName].Contains(error))
            {
                _errorsByPropertyName[propertyName].Add(error);
                RaiseError(propertyName, false);
            }
        }

        public void ClearErrors(string propertyName)
        {
            if (_errorsByPropertyName.ContainsKey(propertyName))
            {
                _errorsByPropertyName.Remove(propertyName);
                // ErrorsChanged is raised only when the property actually had errors.
                RaiseError(propertyName, false);
            }
        }

        public void ClearErrors()
        {
            // Iterates over a copy so that entries can be removed from the dictionary inside the
            // loop. One ErrorsChanged is raised per cleared property.
            foreach (var property in _errorsByPropertyName.ToList())
            {
                _errorsByPropertyName.Remove(property.Key);
                RaiseError(property.Key, false);
            }
        }

        public void RaiseError(string propertyName, bool isEntity)
        {
            // The isEntity flag is not used, so both overloads behave the same.
            RaiseErrorsChanged(propertyName);
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null for a null name or for a property with no recorded errors, rather than
            // an empty list.
            if (propertyName == null)
                return null;

            if (!_errorsByPropertyName.ContainsKey(propertyName))
                return null;

            return _errorsByPropertyName[propertyName];
        }
        #endregion IDataError
        private bool _isSelectable;
        public bool IsSelectable
        {
            get
            {
                return _isSelectable;
            }
            set
            {
                _isSelectable = value;
                NotifyPropertyChanged("IsSelectable");
            }
        }

        /// <summary>
        /// Reading SelectableActions creates the default control if none is set. The result is true
        /// only once that control has a DataContext.
        /// </summary>
        public bool IsSelectableEnabled { get { return SelectableActions.DataContext != null; } }

        public virtual List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                }
                return _crystalTemplates;
            }
        }
        private List<CrystalTemplate> _crystalTemplates;

        public UserControl DynamicList
        {
            get
            {
                return _dynamicList;
            }
            set
            {
                _dynamicList = value;
                NotifyPropertyChanged("DynamicList");
            }
        }
        private UserControl _dynamicList;
        private void _setDynamicList()
        {
            if (DynamicList == null)
            {
                // DynamicList is built only on the first build that reaches this point. Later
                // builds reuse the same control. The delegate runs synchronously on the dispatcher
                // of the calling thread.
                Dispatcher.CurrentDispatcher.Invoke(delegate { DynamicList = GetDynamicList(); });
            }
        }
        public abstract UserControl GetDynamicList();

        public UserControl CrystalOptions
        {
            get
            {
                return _crystalOptions;
            }
            set
            {
                _crystalOptions = value;
                NotifyPropertyChanged("CrystalOptions");
            }
        }
        private UserControl _crystalOptions;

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
        private bool _isLoading;

        public abstract Task<List<ViewItem>> GetQueryResults(CancellationToken cancellationToken);

        public ObservableCollection<ViewItem> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<ViewItem>();
                }
                return _items;
            }
            set
            {
                _items = value;
                NotifyPropertyChanged("Items");
            }
        }
        private ObservableCollection<ViewItem> _items;

        public virtual bool Validate()
        {
            if (Validator != null)
            {
                // Errors is replaced first, then the per-property map is cleared and rebuilt from
                // the same failures. Each property therefore keeps only its current messages, e.g.
                // two failures on one property give one entry with two messages.
                var validationResult = this.Validator.Validate(this);
                this.Errors = validationResult.Errors;
                this.ClearErrors();
                var validationFailures = new ObservableCollection<ValidationFailure>();

                foreach (var validationFailure in validationResult.Errors)
                {
                    validationFailures.Add(validationFailure);
                    this.AddError(validationFailure.PropertyName, validationFailure.ErrorMessage);
                }

                return validationResult.IsValid;
            }

            // With no Validator set, the screen always counts as valid and the build command stays
            // enabled.
            return true;
        }
        public override async Task OnValidationTickElapsed()
        {
            // The command buttons re-query CanBuildReport, which runs Validate again, and
            // CanExportCrystal on every tick. This keeps them in step with the filter values.
            BuildReportCommand.RaiseCanExecuteChanged();
            ExportCrystalCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        public virtual bool CanExportExcel()
        {
            // Excel export is enabled only while Items holds at least one row. BuildReport
            // re-raises this check after clearing the rows and after filling them.
            return Items.Any();
        }
        public virtual async Task ExportExcel()
        {
            UserControls.ApplicationFunctionalities.Templates.Windows.BaseViewExportWindow viewExportWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.BaseViewExportWindow(BaseViewExportViewModel);

            WindowsManager.OpenWindowDialog(viewExportWindow, Window, "EXPORT EXCEL");
        }

        public List<CrystalTemplate> AvailableCrystalTemplates
        {
            get
            {
                // Each read builds a new filtered list, so repeated reads re-run the filter.
                return CrystalTemplates.Where(x => x.IsAvailable).ToList();
            }
        }
        public async Task<int> GetCrystalTemplateCount()
        {
            return AvailableCrystalTemplates.Count;
        }
        public async Task<string> GetCrystalTemplatePath()
        {
            // With exactly one available template its path is returned without a dialog. With zero
            // or two or more, the selector dialog is shown.
            if (AvailableCrystalTemplates.Count == 1)
            {
                return AvailableCrystalTemplates.First().FullPath;
            }
            else
            {
                CrystalTemplateSelector crystalTemplateSelector = new CrystalTemplateSelector(AvailableCrystalTemplates, CurrentWindow);

                await DialogManager.ShowMetroDialogAsync(CurrentWindow, crystalTemplateSelector);

                // Control returns only after the selector control has unloaded, meaning the dialog
                // was closed and its choice is final.
                await crystalTemplateSelector.WaitUntilUnloadedAsync();

                var viewModel = crystalTemplateSelector.DataContext as CrystalTemplateSelectorViewModel;
                // Closing the selector without a choice yields null.
                return viewModel.SelectedCrystalTemplate != null ? viewModel.SelectedCrystalTemplate.FullPath : null;
            }
        }
        public virtual bool CanExportCrystal()
        {
            return false;
        }
        public virtual async void ExportCrystal()
        {
        }

        public virtual bool CanBuildReport()
        {
            return Validate();
        }

        public virtual async Task BuildReport()
        {
            // A token other than None means an earlier build has not finished. Its source is
            // cancelled so that build stops at its next check. The source is then disposed and the
            // field cleared so the getter creates a fresh source below.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            await OnBeforeBuildReport();

            // Rows from the previous build are removed before the new query. The Excel command is
            // re-queried right after, which disables it while Items is empty.
            Items.Clear();

            Dispatcher.CurrentDispatcher.Invoke(delegate
            {
                ExportExcelCommand.RaiseCanExecuteChanged();
                this.IsLoading = true;
            });
            await Task.Delay(200);

            // The token is captured locally. Later checks then test this build's own token even
            // after a newer build replaces _currentCancellationToken.
            var cancellationToken = this.CancellationTokenSource.Token;
            _currentCancellationToken = cancellationToken;
            try
            {
                var items = await this.GetQueryResults(_currentCancellationToken);

                this._setDynamicList();
                foreach (var item in items)
                {
                    // Each row waits at least a millisecond before it is added, and the loop
                    // checks cancellation after every wait. A cancelled build returns early,
                    // leaving IsLoading to the build that replaced it. For example, 500 rows take
                    // at least half a second to load.
                    await Task.Delay(1);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    this.Items.Add(item);
                }
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                // Resetting to None marks the build as finished, so the next BuildReport does not
                // cancel a source whose work is already complete.
                _currentCancellationToken = CancellationToken.None;
                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    this.IsLoading = false;
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("Items");
                });

                // Reached only after every row was added without cancellation. Failed or cancelled
                // builds skip it.
                await OnCompleted();

            }
            catch (Exception)
            {
                // A build cancelled by a newer one leaves the loading state to that build. Any
                // other failure stops it. The rows that were already added stay in place.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    this.IsLoading = false;
                });
            }
        }
        public virtual async Task OnCompleted() { }
        public virtual async Task OnBeforeBuildReport() { }
        public virtual void Undock(object param) { }
    }
}
