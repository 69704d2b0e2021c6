/*
 * Provides the shared view-model base for dynamic reports. The constructor loads the templates
 * listed for the named report from the parsed map, and setting Templates selects the first one.
 * That selection decides whether a key field exists and whether rows can be checked.
 * BuildDataTable runs the template query on a worker thread, after optional rewriting by
 * GetCustomQuery and parameter setup by ManageQueryParams, and shows the result in a grid bound
 * back to this view model. Each export or analysis command pairs a permission flag with an
 * overridable Can* check, re-raised by the DataTable and SelectedTemplate setters and the
 * validation tick. Validation failures from an optional FluentValidation validator are stored per
 * property and announced through ErrorsChanged.
 */
#nullable disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaReports;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaReports;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Interfaces;
using FluentValidation;
using MahApps.Metro.Controls.Dialogs;
using SAPBusinessObjects.WPF.Viewer;
using ZetaLongPaths;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ERP.Core.DynaReports.Base;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Utilities.String;
using DynaReportsManager = ERP.Core.ViewModels.DynaReports.DynaReportsManager;
using DynaReportViewerWindow = ERP.Core.UserControls.DynaReports.DynaReportViewerWindow;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    public abstract class BaseDynaReportViewModel : BaseViewModel, ISensibleMenuItem
    {
        #region Commands

        private DelegateCommand _exportPdfCommand;
        /// <summary>
        /// Created on first access and then cached, so every RaiseCanExecuteChanged call reaches
        /// the same instance the view is bound to. Availability depends only on the overridable
        /// CanExportPdf, with no permission flag, unlike the Excel, analysis and Crystal commands.
        /// </summary>
        public DelegateCommand ExportPdfCommand
        {
            get
            {
                return _exportPdfCommand ?? (_exportPdfCommand = new DelegateCommand((param) =>
                {
                    ExportPdf();
                },
                (param) =>
                {
                    return CanExportPdf();
                }));
            }
        }

        private DelegateCommand _exportExcelCommand;
        public DelegateCommand ExportExcelCommand
        {
            get
            {
                return _exportExcelCommand ?? (_exportExcelCommand = new DelegateCommand((param) =>
                {
                    // ExportExcel returns a Task that this lambda starts without awaiting.
                    ExportExcel();
                },
                (param) =>
                {
                    return _userCanExportExcel();
                }));
            }
        }

        private DelegateCommand _analyzeDataCommand;
        public DelegateCommand AnalyzeDataCommand
        {
            get
            {
                return _analyzeDataCommand ?? (_analyzeDataCommand = new DelegateCommand((param) =>
                {
                    AnalyzeData();
                },
                (param) =>
                {
                    // Analysis is gated by the Excel export permission, since _userCanAnalyzeData
                    // reads CanExportExcelPermission rather than a separate flag.
                    return _userCanAnalyzeData();
                }));
            }
        }

        private DelegateCommand _exportCrystalCommand;
        public DelegateCommand ExportCrystalCommand
        {
            get
            {
                return _exportCrystalCommand ?? (_exportCrystalCommand = new DelegateCommand((param) =>
                {
                    ExportCrystal();
                },
                (param) =>
                {
                    return _userCanExportCrystal();
                }));
            }
        }

        private DelegateCommand _buildDataTableCommand;
        public DelegateCommand BuildDataTableCommand
        {
            get
            {
                return _buildDataTableCommand ?? (_buildDataTableCommand = new DelegateCommand((param) =>
                {
                    BuildDataTable();
                },
                (param) =>
                {
                    // Validate runs inside this check, so each re-query of the command also
                    // rebuilds the error collections and can raise ErrorsChanged.
                    return CanBuildDataTable();
                }));
            }
        }

        private DelegateCommand _manageColumnsCommand;
        public DelegateCommand ManageColumnsCommand
        {
            get
            {
                return _manageColumnsCommand ?? (_manageColumnsCommand = new DelegateCommand((param) =>
                {
                    ManageColumns();
                },
                (param) =>
                {
                    // Availability comes only from the manager's static check; SelectedTemplate
                    // still re-raises it when the template changes.
                    return DynaReportsManager.CanManageExportableFields();
                }));
            }
        }

        /// <summary>
        /// Optional; when null, Validate reports the view model as valid and leaves the error
        /// collections untouched.
        /// </summary>
        public AbstractValidator<BaseDynaReportViewModel> Validator { get; set; }

        /// <summary>
        /// All flags default to true and are overwritten together by SetPermissions; in this class
        /// only the Excel and Crystal flags feed command checks.
        /// </summary>
        public bool CanAddPermission { get; set; } = true;
        public bool CanEditPermission { get; set; } = true;
        public bool CanViewPermission { get; set; } = true;
        public bool CanExportExcelPermission { get; set; } = true;
        public bool CanExportCrystalPermission { get; set; } = true;

        public bool CanDuplicatePermission { get; set; } = true;

        public bool CanDeletePermission { get; set; } = true;

        #endregion

        #region Properties

        private List<CrystalTemplate> _crystalTemplates;
        /// <summary>
        /// Lazily created as an empty list; AvailableCrystalTemplates filters it by IsAvailable on
        /// every read.
        /// </summary>
        public virtual List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                return _crystalTemplates ?? (_crystalTemplates = new List<CrystalTemplate>());
            }
        }

        public DynaReportMap _dynaReportMap;
        /// <summary>
        /// Parsed once on first access and then cached; the constructor triggers this through
        /// SetAvailableTemplates.
        /// </summary>
        public DynaReportMap DynaReportMap
        {
            get
            {
                return _dynaReportMap ?? (_dynaReportMap = DynaReportsManager.ParseMap());
            }
        }

        private List<DynaReportMapDynaReportTemplate> _templates;
        public List<DynaReportMapDynaReportTemplate> Templates
        {
            get
            {
                return _templates;
            }
            // The value must not be null, because Any() is called on it. A non-empty list selects
            // its first entry, running all SelectedTemplate side effects before Templates is
            // announced; an empty list leaves the previous selection in place.
            set
            {
                _templates = value;
                if (_templates.Any())
                {
                    SelectedTemplate = _templates.First();
                }

                NotifyPropertyChanged("Templates");
            }
        }

        private DataTable _dataTable;
        public DataTable DataTable
        {
            get
            {
                return _dataTable;
            }
            set
            {
                _dataTable = value;

                // These three commands depend on the table being non-null, so they are
                // re-evaluated on every assignment.
                AnalyzeDataCommand.RaiseCanExecuteChanged();

                ExportExcelCommand.RaiseCanExecuteChanged();

                ExportPdfCommand.RaiseCanExecuteChanged();

                // The ColumnChanged handler that maintains SelectedItems is only wired up when the
                // selected template has a key field.
                if (IsSelectable)
                {
                    if (_dataTable != null)
                    {
                        _dataTable.ColumnChanged -= DataTable_ColumnChanged;
                    }

                    _dataTable = value;

                    if (_dataTable != null)
                    {
                        _dataTable.ColumnChanged += DataTable_ColumnChanged;
                    }
                }

                NotifyPropertyChanged("DataTable");
            }
        }

        private DynaReportMapDynaReportTemplate _selectedTemplate;
        public DynaReportMapDynaReportTemplate SelectedTemplate
        {
            get
            {
                return _selectedTemplate;
            }
            set
            {
                // The field is assigned first because the KeyField getter reads it; IsSelectable
                // is then derived from the new key field, and OnSelectedTemplateChanged runs last
                // so overrides see the updated selectability.
                _selectedTemplate = value;
                BuildDataTableCommand.RaiseCanExecuteChanged();
                ManageColumnsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("ShouldNotifyNewFields");
                NotifyPropertyChanged("SelectedTemplate");
                NotifyPropertyChanged("KeyField");
                IsSelectable = KeyField != null;
                OnSelectedTemplateChanged(value);
            }
        }

        /// <summary>
        /// Default does nothing. It also runs during the base constructor via
        /// SetAvailableTemplates, so an override executes before the subclass constructor body has
        /// initialized its own fields.
        /// </summary>
        public virtual void OnSelectedTemplateChanged(DynaReportMapDynaReportTemplate dynaReportMapDynaReportTemplate)
        {

        }

        private DynaReportMapDynaReportTemplateExportableField _keyField;
        public DynaReportMapDynaReportTemplateExportableField KeyField
        {
            // While a template is selected, the getter recomputes the value from the first
            // exportable field marked IsKeyValue, replacing anything set through the setter. The
            // stored value is returned only when no template is selected. A template with no such
            // field gives null.
            get
            {
                if (SelectedTemplate != null)
                {
                    _keyField = SelectedTemplate.ExportableFields.FirstOrDefault(x => x.IsKeyValue);
                }

                return _keyField;
            }
            set
            {
                _keyField = value;
                NotifyPropertyChanged("KeyField");
            }
        }

        private UserControl _dynamicList;
        public UserControl DynamicList
        {
            get
            {
                return _dynamicList;
            }
            // BuildDataTable sets this to null before querying and to a new DynaReportGrid once
            // data has loaded.
            set
            {
                _dynamicList = value;
                NotifyPropertyChanged("DynamicList");
            }
        }

        private UserControl _crystalOptions;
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

        /// <summary>
        /// Recomputed from the manager on each read and has no setter, so SelectedTemplate and
        /// ManageColumns raise its change notification by name.
        /// </summary>
        public bool ShouldNotifyNewFields
        {
            get
            {
                return DynaReportsManager.ShouldNotifyNewFields(SelectedTemplate);
            }
        }

        private bool _isSelectable = false;

        /// <summary>
        /// False until a template with a key field is selected. It decides whether the DataTable
        /// setter attaches the selection handler, and it is passed to GetDataTableFromTemplate.
        /// </summary>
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

        public ObservableCollection<string> _selectedItems;

        /// <summary>
        /// Key values of checked rows, stored as strings and kept free of duplicates by
        /// DataTable_ColumnChanged. It is lazily created and cleared at the start of each
        /// BuildDataTable.
        /// </summary>
        public ObservableCollection<string> SelectedItems
        {
            get
            {
                return _selectedItems ?? (_selectedItems = new ObservableCollection<string>());
            }

            set
            {
                _selectedItems = value;
                NotifyPropertyChanged("SelectedItems");
            }
        }

        #endregion

        public abstract bool ValidateFilter();

        /// <summary>
        /// Messages keyed by property name, backing GetErrors and ErrorsChanged. This is separate
        /// from Errors, which holds the raw validator failures used by HasErrors.
        /// </summary>
        private readonly Dictionary<string, List<string>> _errorsByPropertyName = new Dictionary<string, List<string>>();
        /// <summary>
        /// SetAvailableTemplates runs here, so template selection and its virtual hook happen
        /// before any subclass constructor body.
        /// </summary>
        public BaseDynaReportViewModel(string dynaReportName) : base(true)
        {
            ApplicationFunctionalityString = "DynaReport";
            SetAvailableTemplates(dynaReportName);
        }

        /// <summary>
        /// Re-raises the build, analysis and Crystal commands so their checks run again on each
        /// tick, which includes Validate through CanBuildDataTable, before the base handling.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            BuildDataTableCommand.RaiseCanExecuteChanged();
            AnalyzeDataCommand.RaiseCanExecuteChanged();
            ExportCrystalCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Raised with a property name whenever AddError or either ClearErrors overload changes
        /// that property's recorded messages.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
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

        /// <summary>
        /// True when Errors yields at least one item. It reads Errors, not the per-property
        /// dictionary, so AddError alone does not change it; the Errors setter announces changes.
        /// </summary>
        public bool HasErrors => _errors != null && _errors.GetEnumerator().MoveNext();

        /// <summary>
        /// Creates the list on first use and ignores a message already recorded for that property,
        /// so repeated validations neither duplicate it nor raise extra events.
        /// </summary>
        public void AddError(string propertyName, string error)
        {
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

        /// <summary>
        /// Raises ErrorsChanged only when the property had recorded errors; an unknown name is a
        /// no-op.
        /// </summary>
        public void ClearErrors(string propertyName)
        {
            if (_errorsByPropertyName.ContainsKey(propertyName))
            {
                _errorsByPropertyName.Remove(propertyName);
                RaiseError(propertyName, false);
            }
        }

        public void ClearErrors()
        {
            // Iterates over a ToList snapshot so that removing keys does not alter the dictionary
            // being enumerated. Each cleared property raises one event.
            foreach (var propertyName in _errorsByPropertyName.ToList())
            {
                _errorsByPropertyName.Remove(propertyName.Key);
                RaiseError(propertyName.Key, false);
            }
        }

        public void RaiseError(string propertyName, bool isEntity)
        {
            RaiseErrorsChanged(propertyName);
        }

        public void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns null rather than an empty sequence for a null name or for a property with no
        /// recorded errors.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            return !_errorsByPropertyName.ContainsKey(propertyName) ? null : _errorsByPropertyName[propertyName];
        }

        /// <summary>
        /// Errors receives the validator's failures. The per-property map is then rebuilt from
        /// scratch: ClearErrors raises an event for each previously failing property, and AddError
        /// raises one for each new message. For example, one failure on each of two properties
        /// gives two map entries and a false result.
        /// </summary>
        public virtual bool Validate()
        {
            if (Validator != null)
            {
                var validationResult = Validator.Validate(this);

                Errors = validationResult.Errors;

                ClearErrors();

                var errors = new ObservableCollection<FluentValidation.Results.ValidationFailure>();

                foreach (var failure in validationResult.Errors)
                {
                    errors.Add(failure);
                    AddError(failure.PropertyName, failure.ErrorMessage);
                }

                return validationResult.IsValid;
            }

            return true;
        }

        #region Commands User Permission and Security

        /// <summary>
        /// Default false keeps the PDF command disabled unless a subclass overrides it.
        /// </summary>
        public virtual bool CanExportPdf()
        {
            return false;
        }

        public virtual async void ExportPdf()
        {
            DynaReportsManager.ExportPdfFromDataTable(DataTable);
        }

        private bool _userCanAnalyzeData()
        {
            return CanExportExcelPermission && CanAnalyzeData();
        }

        /// <summary>
        /// Requires both a loaded table and a DynaReportViewer.html file under the client base
        /// reports path. The file check runs every time the command is re-queried.
        /// </summary>
        public virtual bool CanAnalyzeData()
        {
            return DataTable != null && ZlpIOHelper.FileExists(Path.Combine(DynaAssetsManager.GetClientBaseReportsPath(), "DynaReportViewer.html"));
        }

        /// <summary>
        /// Opens a maximized, centered viewer over the current table through WindowsManager, titled
        /// with the resource label shown.
        /// </summary>
        public virtual void AnalyzeData()
        {
            DynaReportViewerWindow.DynaReportViewerWindow dynaReportViewer = new DynaReportViewerWindow.DynaReportViewerWindow(DataTable)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            };

            WindowsManager.OpenWindow(dynaReportViewer, Resources.Entities_TabItem_Properties_AdvancedSettings_Label);
        }

        private bool _userCanExportExcel()
        {
            return CanExportExcelPermission && CanExportExcel();
        }

        public virtual bool CanExportExcel()
        {
            return DataTable != null;
        }

        /// <summary>
        /// The path is produced on a worker thread. A null or empty path from the manager is
        /// treated as no file generated, and no notification is sent.
        /// </summary>
        public virtual async Task ExportExcel()
        {
            var path = await Task.Run(() =>
            {
                return DynaReportsManager.GetExportFilePath(DataTable);
            });

            if (!String.IsNullOrEmpty(path))
            {
                NotificationAlertManager.Send(string.Empty, App.Resources.GetByKey("Default.Messages.FileGenerated.Snackbar"), 10,
                    Notification.Wpf.NotificationType.Success, "MainWindowArea");
            }
        }

        private bool _userCanExportCrystal()
        {
            return CanExportCrystalPermission && CanExportCrystal();
        }

        /// <summary>
        /// Defaults keep Crystal export disabled and empty; subclasses override both to enable it.
        /// </summary>
        public virtual bool CanExportCrystal()
        {
            return false;
        }
        public virtual async void ExportCrystal()
        {

        }

        #endregion



        #region Filter Actions
        public virtual bool CanBuildDataTable()
        {
            // Both conditions must hold; with no template selected, Validate is not evaluated.
            return SelectedTemplate != null && Validate();
        }

        public async Task BuildDataTable()
        {
            // The loading flag is set through the dispatcher because this method may be invoked
            // off the UI thread. If the query throws, the error is shown and IsLoading is reset.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return IsLoading = true;
            });

            try
            {
                // The grid and checked items are cleared before querying, so no previous results
                // stay on screen while loading or after a failure.
                DynamicList = null;

                SelectedItems.Clear();

                // Query building and execution run on a worker thread, so GetCustomQuery and
                // ManageQueryParams run there too. Assigning the result goes through the DataTable
                // setter, which refreshes commands and hooks selection tracking.
                DataTable = await Task.Run(() =>
                {
                    string query = GetCustomQuery(DynaReportsManager.GetQueryFromTemplate(SelectedTemplate));
                    return DynaReportsManager.GetDataTableFromTemplate(query, ManageQueryParams, DbContext.Database.Connection.ConnectionString, SelectedTemplate, IsSelectable);
                });

                // A fresh grid with this view model as DataContext is created on every successful
                // build, so it binds to the new table.
                DynamicList = new DynaReportGrid
                {
                    DataContext = this
                };
            }
            catch (Exception ex)
            {
                NotificationAlertManager.Send(string.Empty, ex.Message, 10,
                    Notification.Wpf.NotificationType.Error, "MainWindowArea");
                // Rethrown after the alert, so code awaiting BuildDataTable still sees the
                // failure.
                throw;
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    return IsLoading = false;
                });
            }
        }

        private void DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Only edits to the selection column matter, and only while a key field exists to
            // identify the row.
            if (e.Column.ColumnName != DynaReportsManager.SelectionColumnName || KeyField == null)
            {
                return;
            }

            // The key column's value is cast to string, so it must hold strings. The proposed
            // value is parsed as text: "True" checks the row, while "False", DBNull (empty text)
            // or anything unparsable count as unchecked.
            var selectedValue = (string)e.Row[KeyField.Name];
            var isChecked = false;
            if (Boolean.TryParse(e.ProposedValue.ToString(), out var result))
            {
                isChecked = result;
            }

            // Checking adds the key at most once; unchecking removes it, with no effect if it was
            // absent.
            if (isChecked)
            {
                if (!SelectedItems.Contains(selectedValue))
                {
                    SelectedItems.Add(selectedValue);
                }
            }
            else
            {
                SelectedItems.Remove(selectedValue);
            }

            NotifyPropertyChanged("SelectedItems");
        }

        private async Task ManageColumns()
        {
            // The returned collection must not be null, because Any() is called on it.
            var exportableFields = await DynaReportsManager.GetSelectedDynaReportMapDynaReportTemplateExportableField(SelectedTemplate, Application.Current.MainWindow);
            // A non-empty selection is saved as the template's current configuration. An empty one
            // resets the template's exportable fields, and ShouldNotifyNewFields is re-announced
            // because the reset can change it.
            if (exportableFields.Any())
            {
                DynaReportsManager.SaveCurrentExportableFieldsConfiguration(SelectedTemplate, exportableFields);
            }
            else
            {
                DynaReportsManager.ResetExportableFields(SelectedTemplate);
                NotifyPropertyChanged("ShouldNotifyNewFields");
            }
        }

        #endregion

        /// <summary>
        /// Goes through the Templates setter, so a non-empty result automatically selects its first
        /// template.
        /// </summary>
        public void SetAvailableTemplates(string dynaReportName)
        {
            Templates = DynaReportsManager.GetAvailableTemplatesForReport(DynaReportMap, dynaReportName);
        }

        /// <summary>
        /// Default returns the template SQL unchanged. BuildDataTable calls it on a worker thread,
        /// so overrides must not touch WPF objects.
        /// </summary>
        public virtual string GetCustomQuery(string query)
        {
            return query;
        }

        /// <summary>
        /// Passed to GetDataTableFromTemplate as a callback that receives a SqlCommand; the default
        /// adds nothing. It also runs off the UI thread.
        /// </summary>
        public virtual void ManageQueryParams(SqlCommand sqlCommand)
        {
        }

        /// <summary>
        /// Builds a new filtered list on every read, so repeated reads in one method each
        /// re-filter.
        /// </summary>
        public List<CrystalTemplate> AvailableCrystalTemplates
        {
            get
            {
                return CrystalTemplates.Where(x => x.IsAvailable).ToList();
            }
        }

        /// <summary>
        /// No await is used, so the returned task is already completed.
        /// </summary>
        public async Task<int> GetCrystalTemplateCount()
        {
            return AvailableCrystalTemplates.Count;
        }

        /// <summary>
        /// With exactly one available template, its path is returned with no dialog. Otherwise,
        /// including when none are available, a selector dialog opens on CurrentWindow, and the
        /// method waits until it unloads before reading the choice. It returns null when nothing
        /// was selected.
        /// </summary>
        public async Task<string> GetCrystalTemplatePath()
        {
            if (AvailableCrystalTemplates.Count == 1)
            {
                return AvailableCrystalTemplates.First().FullPath;
            }

            var crystalTemplateSelector =
                new CrystalTemplateSelector(AvailableCrystalTemplates, CurrentWindow);

            await DialogManager.ShowMetroDialogAsync(CurrentWindow,
                crystalTemplateSelector);

            await crystalTemplateSelector.WaitUntilUnloadedAsync();

            var crystalTemplateSelectorViewModel =
                crystalTemplateSelector.DataContext as CrystalTemplateSelectorViewModel;

            return
                crystalTemplateSelectorViewModel.SelectedCrystalTemplate != null ? crystalTemplateSelectorViewModel.SelectedCrystalTemplate.FullPath
            : null;
        }

        /// <summary>
        /// The file name is "Export-" plus the current local time formatted yyyyMMddHHmmss and
        /// passed through MakeValidFileName. The desktop Export\Crystals folder is checked and
        /// created first; a non-empty basePath then replaces it as the target directory.
        /// </summary>
        public string GetExportCrystalPdfFilePath(BaseCrystalViewerViewModel crystalViewerViewModel, string basePath = "")
        {
            var filePath = $@"\Export\Crystals";
            var desktopPath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.Desktop)}{filePath}";
            var fileName = $"Export-{DateTime.Now.ToString("yyyyMMddHHmmss")}";
            fileName = fileName.MakeValidFileName();

            if (!ZlpIOHelper.DirectoryExists(desktopPath))
            {
                ZlpIOHelper.CreateDirectory(desktopPath);
            }

            if (basePath != string.Empty)
            {
                desktopPath = basePath;
            }

            var path = $@"{desktopPath}\{fileName}.pdf";

            // The viewer is a WPF control, so it is created on the UI thread through the
            // dispatcher. InitializeViewModel is called only after it exists, and the viewer's
            // ReportSource, read as a ReportDocument, is then exported to the PDF path before that
            // path is returned.
            Application.Current.Dispatcher.Invoke(() => crystalViewerViewModel.CrystalReportsViewer = new CrystalReportsViewer());

            crystalViewerViewModel.InitializeViewModel();
            var reportDocument = crystalViewerViewModel.CrystalReportsViewer.ViewerCore.ReportSource as ReportDocument;

            reportDocument.ExportToDisk(ExportFormatType.PortableDocFormat, path);
            return path;
        }

        /// <summary>
        /// The parameter order begins with edit, then add, unlike the property order. Commands are
        /// not re-raised here, so changes show up on their next CanExecute query.
        /// </summary>
        public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission,
            bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
        {
            CanAddPermission = canAddPermission;
            CanEditPermission = canEditPermission;
            CanViewPermission = canViewPermission;
            CanExportExcelPermission = canExportExcelPermission;
            CanExportCrystalPermission = canExportCrystalPermission;
            CanDuplicatePermission = canDuplicatePermission;
            CanDeletePermission = canDeletePermission;
        }
    }
}
