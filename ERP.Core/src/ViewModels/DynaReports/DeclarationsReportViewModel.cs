/*
 * Collects filters for a declarations report, feeds them into the report's SQL template, and can
 * hand them to a Crystal Reports viewer instead. The user picks a customer through a lazily built
 * search list, picks a declaration and a declaration type from dictionaries loaded once per
 * instance, and sets two optional date ranges. GetCustomQuery swaps each chosen value into its
 * matching 'SET @Name = NULL' line. ExportCrystal passes the same seven values to the viewer's
 * view model, so both paths read one filter state. ValidateFilter allows a run only once a
 * declaration is chosen.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Windows.Input;
using ERP.Core.DynaReports.DeclarationsReport;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// Defines the <see cref="DeclarationsReportViewModel" />
    /// </summary>
    public class DeclarationsReportViewModel : BaseDynaReportViewModel
    {
        /// <summary>
        /// Defines the _customersSearchListViewModel
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Defines the _declarationTypeId
        /// </summary>
        private int? _declarationTypeId;

        /// <summary>
        /// Defines the _declarationId
        /// </summary>
        private int? _declarationId;

        /// <summary>
        /// Defines the _customerId
        /// </summary>
        private int? _customerId;

        /// <summary>
        /// Defines the _declarationsComboItems
        /// </summary>
        private Dictionary<int, string> _declarationsComboItems;

        /// <summary>
        /// Defines the _declarationTypeComboItems
        /// </summary>
        private Dictionary<int, string> _declarationTypeComboItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeclarationsReportViewModel"/> class.
        /// </summary>
        public DeclarationsReportViewModel(string dynareportname) : base(dynareportname)
        {
        }

        #region Properties
        /// <summary>
        /// Gets the CustomersSearchListViewModel
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Built on first access with the CustomerId current at that moment, or 0 when none
                // is set; later CustomerId changes do not rebuild it.
                return _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId.GetValueOrDefault(),Window));
            }
        }

        /// <summary>
        /// Gets or sets the StartDate
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the EndDate
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the OrderStartDate
        /// </summary>
        public DateTime? OrderStartDate { get; set; }

        /// <summary>
        /// Gets or sets the OrderEndDate
        /// </summary>
        public DateTime? OrderEndDate { get; set; }

        /// <summary>
        /// Gets or sets the DeclarationTypeId
        /// </summary>
        public int? DeclarationTypeId
        {
            get => _declarationTypeId;
            set { _declarationTypeId = value; NotifyPropertyChanged(nameof(DeclarationTypeId)); }
        }

        /// <summary>
        /// Gets or sets the DeclarationId
        /// </summary>
        public int? DeclarationId
        {
            get => _declarationId;
            set { _declarationId = value; NotifyPropertyChanged(nameof(DeclarationId)); }
        }

        /// <summary>
        /// Gets or sets the CustomerId
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set { _customerId = value; NotifyPropertyChanged(nameof(CustomerId)); }
        }

        /// <summary>
        /// Gets the DeclarationsComboItems
        /// </summary>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    // Loaded once and cached, and the model is disposed after the query. Deleted
                    // declarations are left out, and each entry joins code and description: Code
                    // A1 with Description Pallets gives 'A1 - Pallets' under its Id.
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// Gets the DeclarationTypeComboItems
        /// </summary>
        public Dictionary<int, string> DeclarationTypeComboItems
        {
            get
            {
                if (_declarationTypeComboItems == null)
                {
                    // Takes only the items of the combo box described as DeclarationTypes, keyed
                    // by item Id, with the shown text resolved from NameResourceKey through
                    // App.Resources; the result is cached for the instance's lifetime.
                    _declarationTypeComboItems = DbContext.ComboBoxItems
                        .Include(x => x.ComboBox)
                        .Where(x => x.ComboBox.Description == "DeclarationTypes")
                        .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _declarationTypeComboItems;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// The GetCustomQuery
        /// </summary>
        /// <param name="query">The query<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        public override string GetCustomQuery(string query)
        {
            StringBuilder queryBuilder = new StringBuilder();

            // The template is copied into a builder, and each set filter replaces its exact 'SET
            // @Name = NULL' text. A filter left empty keeps the SQL default, and text not found in
            // the template is left untouched.
            queryBuilder.AppendLine(query);

            if (StartDate != null)
            {
                // Dates go out as dd-MM-yyyy for CONVERT style 105, which reads day-month-year, so
                // day 3 of month 4 is not read as day 4 of month 3.
                queryBuilder.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            if (EndDate != null)
            {
                queryBuilder.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            
            if (OrderStartDate != null)
            {
                // Order dates fill @OrderStartDate and @OrderEndDate independently of the main
                // range; nothing here checks that a start precedes its end, and both ranges are
                // passed as set.
                queryBuilder.Replace("SET @OrderStartDate = NULL", "SET @OrderStartDate = CONVERT(datetime, '" + OrderStartDate?.ToString("dd-MM-yyyy") + "', 105)");
            }

            if (OrderEndDate != null)
            {
                queryBuilder.Replace("SET @OrderEndDate = NULL", "SET @OrderEndDate = CONVERT(datetime, '" + (OrderEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            // Ids are written as plain integers and are skipped when IsNullOrZero holds, so by
            // that check a missing or zero id leaves the parameter NULL.
            if (!CustomerId.IsNullOrZero())
            {
                queryBuilder.Replace("SET @CustomerId = NULL", "SET @CustomerId = " + (CustomerId?.ToString() ?? "NULL"));
            }

            if (!DeclarationTypeId.IsNullOrZero())
            {
                queryBuilder.Replace("SET @DeclarationTypeId = NULL", "SET @DeclarationTypeId = " + (DeclarationTypeId?.ToString() ?? "NULL"));
            }

            if (!DeclarationId.IsNullOrZero())
            {
                queryBuilder.Replace("SET @DeclarationId = NULL", "SET @DeclarationId = " + (DeclarationId?.ToString() ?? "NULL"));
            }

            return queryBuilder.ToString();
        }

        /// <summary>
        /// The CanExportCrystal
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanExportCrystal()
        {
            // Crystal export is offered only when the client's
            // DeclarationsReport\DeclarationsCrystal.rpt exists in the Crystal templates folder;
            // ZlpIOHelper comes from the ZetaLongPaths library, which handles paths longer than
            // the classic Windows limit.
            return ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\DeclarationsReport\DeclarationsCrystal.rpt");
        }

        /// <summary>
        /// The ExportCrystal
        /// </summary>
        public override async void ExportCrystal()
        {
                try
                {
                    // The viewer receives the raw filter values rather than the SQL from
                    // GetCustomQuery, and unset ones are passed as null.
                    DeclarationsReportCrystalViewerViewModel context = new DeclarationsReportCrystalViewerViewModel(StartDate, EndDate,OrderStartDate,OrderEndDate, CustomerId, DeclarationTypeId, DeclarationId);

                    // Opened centered and maximized with manual sizing; the second argument is the
                    // menu item's resource key, not literal title text.
                    WindowsManager.OpenWindow(new CrystalViewerWindow(context) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized }, "Views.MainWindow.Menu.Items.DeclarationsReport.Text");

                }
                catch (Exception)
                {
                    // ignored
                }
        }

        /// <summary>
        /// The ValidateFilter
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool ValidateFilter()
        {
            // A run needs a chosen declaration, while the customer, type and dates only narrow it
            // further.
            return !DeclarationId.IsNullOrZero();
        }
        #endregion Methods
    }
}
