/*
 * Builds a certification credit report. On request it groups the active certification rules by
 * credit group. For each group it loads the matching product transaction rows and their load and
 * unload totals, using the chosen type, certification, customer and date range. Filters are bound
 * properties, and each combo source is loaded once. The result appears in a dynamic list view
 * bound back to this view model. The same filters drive an Excel export through a modal window and
 * a Crystal Reports viewer that uses a template from the client's template folder.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.CertificationsReport;
using ERP.Core.Factories;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Certifications;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.Certifications
{
    public class CertificationReportViewModel : BaseReportViewModel<CreditGroupProductTransactionRowModel, ProductTransactionRow>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private DelegateCommand _createReportCommand;
        private int? _certificationTypeId;
        private int? _certificationId;
        private int? _customerId;
        private int? _seriesId;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _certificationTypeComboItems;
        private Dictionary<int, string> _seriesComboItems;
        private List<CrystalTemplate> _crystalTemplates;
        private ObservableCollection<CreditGroup> _creditGroups;

        public CertificationReportViewModel()
        {
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built once with the customer selected at that moment; a null CustomerId is
                    // passed as 0.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId.GetValueOrDefault(), Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }
                return _createReportCommand;
            }
        }

        /// <summary>
        /// The four date filters raise no change notifications, so command states follow them only
        /// through the validation tick.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? OrderStartDate { get; set; }

        public DateTime? OrderEndDate { get; set; }

        public int? CertificationTypeId
        {
            get => _certificationTypeId;
            set { _certificationTypeId = value; NotifyPropertyChanged("CertificationTypeId"); }
        }

        public int? CertificationId
        {
            get => _certificationId;
            set { _certificationId = value; NotifyPropertyChanged("CertificationId"); }
        }

        public int? CustomerId
        {
            get => _customerId;
            set { _customerId = value; NotifyPropertyChanged("CustomerId"); }
        }

        public int? SeriesId
        {
            get => _seriesId;
            set { _seriesId = value; NotifyPropertyChanged("SeriesId"); }
        }

        // Dropdown Certification
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel model = new CertificationModel())
                    {
                        // Deleted certifications are left out, and each label joins code and
                        // description with a dash.
                        _certificationComboItems = model.GetEntities(x => !x.IsDeleted, null)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationComboItems;
            }
        }

        // Dropdown Tipo de Certificado
        public Dictionary<int, string> CertificationTypeComboItems
        {
            get
            {
                if (_certificationTypeComboItems == null)
                {
                    // Items come from the combo box whose description is CertificationTypes.
                    // AsEnumerable moves the rest into memory, so the resource lookup, which a
                    // database query cannot run, can produce each label.
                    _certificationTypeComboItems = DbContext.ComboBoxItems.Include(x => x.ComboBox)
                        .Where(x => x.ComboBox.Description == "CertificationTypes")
                        .AsEnumerable()
                        .Select(x => new { Id = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Id, x => x.Value);
                }
                return _certificationTypeComboItems;
            }
        }

        // Dropdown Series
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel model = new SeriesModel())
                    {
                        _seriesComboItems = model.GetEntities(x => !x.IsDeleted, null)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _seriesComboItems;
            }
        }

        public bool IsSeriesComboItemsVisible
        {
            get
            {
                // The series filter is shown only when SeriesHelpers reports that series exist.
                return SeriesHelpers.HasSeries;
            }
        }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // The list is filled once. Each template is added only if its .rpt file exists
                // under the client's template path, so the list can hold zero, one or two entries.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CertificationsReport\\CertificationsCrystal.rpt"))
                    {
                        CrystalTemplate template = new CrystalTemplate(1, "Template 1", Resources.Views_MainWindow_Menu_Items_CertificationReport, "CertificationsReport\\CertificationsCrystal.rpt");
                        _crystalTemplates.Add(template);
                    }
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CertificationsReport\\CertificationsBalanceCrystal.rpt"))
                    {
                        CrystalTemplate template = new CrystalTemplate(1, "Template 2", Resources.Crystals_CertificationsBalanceCrystal_Description, "CertificationsReport\\CertificationsBalanceCrystal.rpt");
                        _crystalTemplates.Add(template);
                    }
                }
                return _crystalTemplates;
            }
        }

        public ObservableCollection<CreditGroup> CreditGroups
        {
            get
            {
                if (_creditGroups == null)
                {
                    _creditGroups = new ObservableCollection<CreditGroup>();
                }
                return _creditGroups;
            }
        }

        public override bool CanCreateReport()
        {
            // Adds the certification type condition, since CreateReport reads
            // CertificationTypeId.Value, which throws when the value is null.
            return base.CanCreateReport() && !CertificationTypeId.IsNullOrZero();
        }

        public override async void CreateReport()
        {
            // Clearing DynamicList removes the old view while groups are rebuilt. The wait cursor
            // stays until the dispatcher callback below resets it.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            // The grouping query is deferred. It runs inside the try when the loop enumerates it,
            // so database errors from it reach the catch.
            var creditGroups = DbContext.CertificationRules.Where(x => !x.IsDeleted)
            .GroupBy(x => x.CreditGroup);

            try
            {
                CreditGroups.Clear();
                foreach (var rules in creditGroups)
                {
                    // Each CreditGroup queries its own rows in its constructor, so one report runs
                    // one row query per credit group.
                    CreditGroups.Add(new CreditGroup(rules, CertificationTypeId.Value, CertificationId, CustomerId, StartDate, EndDate));
                }
            }
            catch (Exception ex)
            {
                // On failure the groups added so far are dropped, so the list shows no partial
                // report, only the error message.
                CreditGroups.Clear();
                MessageBox.Show(ex.Message);
            }

            StopReport();
            // The new list view, the Excel command state and the cursor reset run on the UI thread
            // once StopReport has run.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DynamicList = new CertificationReportDynamicList() { DataContext = this };
                ExportExcelCommand.RaiseCanExecuteChanged();
                Mouse.OverrideCursor = null;
            }));
        }

        public override bool CanExportExcel()
        {
            // Export depends only on no build running; the groups may still be empty.
            return CreditGroups != null && !IsBuildingReport;
        }

        public override async void ExportExcel()
        {
            // Rows from all groups are flattened into one sequence, in group order and ordered by
            // date within each group.
            var search = new CertificationReportExportViewModel(CreditGroups.SelectMany(x => x.ProductTransactionRowModels));
            var dynaExportWindow = new DynaExportWindow(search);
            WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
        }

        // Exportar a Crystal Reports
        public override bool CanExportCrystal()
        {
            // Se verifica si existe el template de CrystalReports
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CertificationsReport\\CertificationsCrystal.rpt"))
            {
                // The balance template alone does not enable this command;
                // CertificationsCrystal.rpt must exist.
                return false;
            }
            return true;
        }

        public override async void ExportCrystal()
        {
            try
            {
                // GetCrystalTemplatePath picks the template, and a null or empty path opens
                // nothing. Any exception here is caught and ends the export without a message.
                string crystalReportTemplatePath = await GetCrystalTemplatePath();
                if (!string.IsNullOrEmpty(crystalReportTemplatePath))
                {
                    var dataSource = new CertificationsReportCrystalViewerViewModel(crystalReportTemplatePath, StartDate, EndDate, OrderStartDate, OrderEndDate, CustomerId, CertificationTypeId, CertificationId, SeriesId);
                    WindowsManager.OpenWindow(new CrystalViewerWindow(dataSource) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized }, "Views.MainWindow.Menu.Items.CertificationReport");
                }
            }
            catch (Exception)
            {
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-evaluated on each validation tick so the buttons follow filter changes that raise
            // no change notification.
            CreateReportCommand.RaiseCanExecuteChanged();
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }


    }

    /// <summary>
    /// Holds one credit group's report data, computed entirely in the constructor from the rules
    /// that share one CreditGroup key.
    /// </summary>
    public class CreditGroup
    {
        public CreditGroup(IGrouping<string, CertificationRule> rules, int certificationTypeId, int? certificationId, int? customerId, DateTime? startDate, DateTime? endDate)
        {
            Code = rules.Key;
            using (CreditGroupProductTransactionRowModel model = new CreditGroupProductTransactionRowModel())
            {
                // Rows are filtered by the expression CertificationRuleModel builds from the group
                // code and the filters. Each row is wrapped together with the group's rules, and
                // the rows are ordered by document date.
                ProductTransactionRowModels = model.GetEntities(CertificationRuleModel.GetExpression(Code, certificationTypeId, certificationId, customerId, startDate, endDate), CreditGroupProductTransactionRowModel.DefaultIncludes).Select(x => new CreditGroupProductTransactionRowModel(x, rules.ToList())).OrderBy(x => x.Entity.ProductTransaction.DocumentDate).ToList();
            }
            // Positive credits add to LoadTotal, and negative credits, made positive, add to
            // UnloadTotal. Zero counts in neither, and DefaultIfEmpty gives 0 when no row
            // qualifies. For example, credits 5, -3, 2 and -1 give LoadTotal 7 and UnloadTotal 4.
            LoadTotal = ProductTransactionRowModels.Where(x => x.CertificationCredit > 0).Select(x => x.CertificationCredit).DefaultIfEmpty(0).Sum();
            UnloadTotal = Math.Abs(ProductTransactionRowModels.Where(x => x.CertificationCredit < 0).Select(x => x.CertificationCredit).DefaultIfEmpty(0).Sum());
        }

        public string Code { get; set; }

        public decimal LoadTotal { get; set; }

        public decimal UnloadTotal { get; set; }

        public List<CreditGroupProductTransactionRowModel> ProductTransactionRowModels { get; set; }
    }
}
