/*
 * Holds the filter state for a paper-roll stock report and turns it into either a SQL script or a
 * Crystal Reports viewer. Lookup lists for suppliers, paper-roll products, deposit types, deposits
 * and matrix value kinds are built the first time they are read and then cached. Choosing a
 * deposit type reloads the deposit list and clears the chosen deposit, so the two combos stay
 * consistent. GetCustomQuery rewrites placeholder lines of the form "SET @Name = NULL" in the
 * report script with the current filter values. ExportCrystal passes most of the same filters to a
 * viewer window, using a template picked from the files found on disk.
 */
using ERP.Core.DynaReports.PaperPerSupplierReport;
using ERP.Core.DynaReports.Base;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.PaperRollsInventoryReport;
using ERP.Domain.Components.Exporter;
using ERP.Domain.ComboBoxItems;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Linq.Expressions;
using System.Globalization;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Components;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Window, Templates, CrystalOptions and GetCrystalTemplatePath are not declared here and come
    /// from BaseDynaReportViewModel; each filter setter raises NotifyPropertyChanged so bound
    /// controls refresh.
    /// </summary>
    public class PaperRollsInventoryReportViewModel : BaseDynaReportViewModel
    {
        #region Properties

        private SuppliersSearchListViewModel _suppliersSearchListViewModel { get; set; }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The list is created with the view model's window on first read; the assignment
                // inside the return stores it, so later reads reuse the same instance.
                return this._suppliersSearchListViewModel = this._suppliersSearchListViewModel ?? new SuppliersSearchListViewModel(this.Window);
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel { get; set; }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (this._productsSearchListViewModel == null)
                {
                    int paperRollProductType = ProductGroupProductTypes.PaperRoll;

                    this._productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                    // The condition is added once, when the instance is created, so every search
                    // this list runs is limited to product groups whose material has the
                    // paper-roll product type.
                    this._productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(productGroup => productGroup.ProductGroup.Material.ProductTypeId == paperRollProductType);
                }

                return this._productsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _depositTypeComboItems { get; set; }

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (this._depositTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Reads the non-deleted items of the combo box whose Description is the
                        // text "DepositTypes" (the nameof result), including the ComboBox
                        // navigation. Each item's Id is mapped to the text looked up by its
                        // NameResourceKey, and the list is loaded once per view model.
                        this._depositTypeComboItems = comboBoxItemModel.GetEntities(comboBoxItem => !comboBoxItem.IsDeleted && comboBoxItem.ComboBox.Description == nameof(DepositTypes), new List<string> { nameof(ComboBoxItem.ComboBox) }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems { get; set; }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (this._depositComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        // This is the initial list, before any deposit type is chosen: every
                        // non-deleted deposit keyed by Id, with its Description as the display
                        // text.
                        this._depositComboItems = depositModel.GetEntities(deposit => !deposit.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._depositComboItems;
            }
            set
            {
                // The DepositTypeId setter replaces this dictionary whenever the type changes; the
                // notification lets the deposit combo rebind to the new list.
                this._depositComboItems = value;
                this.NotifyPropertyChanged();
            }
        }

        private int? _depositTypeId { get; set; }

        public int? DepositTypeId
        {
            get
            {
                return this._depositTypeId;
            }
            set
            {
                // The field is stored before the query below runs, because the filter lambda reads
                // this.DepositTypeId when the query executes.
                this._depositTypeId = value;

                using (DepositModel depositModel = new DepositModel())
                {
                    // Clearing the deposit type restores the full deposit list but keeps any
                    // deposit already chosen.
                    if (!this._depositTypeId.HasValue)
                    {
                        this.DepositComboItems = depositModel.GetEntities(deposit => !deposit.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        // Any chosen deposit is cleared whenever a type is set, even if it belongs
                        // to that type. For example, switching to type 3 drops deposit 7 even when
                        // deposit 7 is of type 3, and the user picks again from the filtered list.
                        this.DepositId = default(int?);
                        this.DepositComboItems = depositModel.GetEntities(deposit => !deposit.IsDeleted && deposit.DepositTypeId == this.DepositTypeId).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                // Both the deposit list and the type are announced after the reload, so bound
                // controls read the final state of both.
                this.NotifyPropertyChanged(nameof(this.DepositComboItems));
                this.NotifyPropertyChanged(nameof(this.DepositTypeId));
            }
        }

        private DateTime? _situationAtDate { get; set; }

        public DateTime? SituationAtDate
        {
            get
            {
                return this._situationAtDate;
            }
            set
            {
                this._situationAtDate = value;

                if (this._situationAtDate.HasValue)
                {
                    // A value with no time of day is moved to 23:59:59 of the same day, so the
                    // situation covers that whole day; for example, a day at 00:00:00 becomes that
                    // day at 23:59:59. Only hours, minutes and seconds are checked, so a midnight
                    // value carrying milliseconds is kept as it is.
                    if (this._situationAtDate.Value.Hour == 0 && this._situationAtDate.Value.Minute == 0 && this._situationAtDate.Value.Second == 0)
                    {
                        this._situationAtDate = this._situationAtDate.Value.Date + new TimeSpan(23, 59, 59);
                    }
                }

                this.NotifyPropertyChanged();
            }
        }

        private int? _depositId { get; set; }

        public int? DepositId
        {
            get
            {
                return this._depositId;
            }
            set
            {
                this._depositId = value;
                this.NotifyPropertyChanged();
            }
        }

        private int? _productId { get; set; }

        public int? ProductId
        {
            get
            {
                return this._productId;
            }
            set
            {
                this._productId = value;
                this.NotifyPropertyChanged();
            }
        }

        private int? _supplierId { get; set; }

        public int? SupplierId
        {
            get
            {
                return this._supplierId;
            }
            set
            {
                this._supplierId = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True when the base class's Templates list holds two or more entries.
        /// </summary>
        public bool AreMoreThanOneTemplateAvailable => this.Templates.Count > 1;

        private decimal? _olderThan { get; set; }

        public decimal? OlderThan
        {
            get
            {
                return this._olderThan;
            }
            set
            {
                // Negative input is stored as 0, while null stays null because a lifted comparison
                // with null is false. For example, -5 becomes 0 and 12.5 is kept.
                this._olderThan = value < 0 ? default(decimal) : value;
                this.NotifyPropertyChanged();
            }
        }

        private decimal? _lighterThan { get; set; }

        public decimal? LighterThan
        {
            get
            {
                return this._lighterThan;
            }
            set
            {
                // Same clamp as OlderThan: negatives become 0 and null passes through.
                this._lighterThan = value < 0 ? default(decimal) : value;
                this.NotifyPropertyChanged();
            }
        }

        private Dictionary<PaperRollHeightMatrixValueType, string> _paperRollHeightMatrixValueTypeComboItems { get; set; }

        public Dictionary<PaperRollHeightMatrixValueType, string> PaperRollHeightMatrixValueTypeComboItems
        {
            get
            {
                if (this._paperRollHeightMatrixValueTypeComboItems == null)
                {
                    // Two fixed entries, tonnes and number of rolls, each with a localized label;
                    // the dictionary is built once on first read.
                    this._paperRollHeightMatrixValueTypeComboItems = new Dictionary<PaperRollHeightMatrixValueType, string>();
                    this._paperRollHeightMatrixValueTypeComboItems.Add(PaperRollHeightMatrixValueType.Tonne, Resources.MeasureUnitTypeEnum_Tonne);
                    this._paperRollHeightMatrixValueTypeComboItems.Add(PaperRollHeightMatrixValueType.NombreBobines, Resources.Crystals_PaperPerSupplierHeightMatrixCrystal_Fields_NumberOfPaperRolls_Label);
                }

                return this._paperRollHeightMatrixValueTypeComboItems;
            }
        }

        /// <summary>
        /// This field backs PaperRollHeightMatrixValueType and holds the enum's zero value until a
        /// choice is made.
        /// </summary>
        private PaperRollHeightMatrixValueType _groupType { get; set; }

        public PaperRollHeightMatrixValueType PaperRollHeightMatrixValueType
        {
            get
            {
                return this._groupType;
            }
            set
            {
                this._groupType = value;
                this.NotifyPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        public PaperRollsInventoryReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The options panel is created only when CustomizedCode.IsMaghreb() returns true, and
            // is otherwise left unset here. Its DataContext is this view model, so its controls
            // bind to the filter properties above.
            if (CustomizedCode.IsMaghreb())
            {
                this.CrystalOptions = new PaperRollsInventoryReportCrystalOptions() { DataContext = this };
            }
        }

        public override string GetCustomQuery(string query)
        {
            // Each replacement needs the script to contain the exact text "SET @Name = NULL"; if
            // it does not, that line is left unchanged. The date is written as dd-MM-yyyy HH:mm
            // and read back by CONVERT style 105 (day-month-year), and the current time is used
            // when SituationAtDate is null. Seconds are not written, so a value of 23:59:59
            // reaches the script as 23:59.
            query = query.Replace("SET @SituationAtDate = NULL", "SET @SituationAtDate = CONVERT(datetime, '" + (this.SituationAtDate?.ToString("dd-MM-yyyy HH:mm") ?? DateTime.Now.ToString("dd-MM-yyyy HH:mm")) + "', 105)");
            // Null filters are written back as NULL, leaving the placeholder's meaning unchanged.
            // Ids print as plain integers; for example, ProductId 42 gives "SET @ProductId = 42".
            query = query.Replace("SET @ProductId = NULL", "SET @ProductId = " + (this.ProductId?.ToString() ?? "NULL"));
            query = query.Replace("SET @DepositTypeId = NULL", "SET @DepositTypeId = " + (this.DepositTypeId?.ToString() ?? "NULL"));
            query = query.Replace("SET @DepositId = NULL", "SET @DepositId = " + (this.DepositId?.ToString() ?? "NULL"));
            query = query.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + (this.SupplierId?.ToString() ?? "NULL"));

            // When IsNullOrZero returns true, the threshold is skipped and the script keeps its
            // NULL. Otherwise the value is printed in invariant culture, so the decimal separator
            // is a dot: 1.5 stays "1.5" even under a culture that would print "1,5".
            if (!MathExtensions.IsNullOrZero(this.LighterThan))
            {
                query = query.Replace("SET @LighterThan = NULL", "SET @LighterThan = " + (this.LighterThan?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
            }

            if (!MathExtensions.IsNullOrZero(this.OlderThan))
            {
                query = query.Replace("SET @OlderThan = NULL", "SET @OlderThan = " + (this.OlderThan?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
            }

            return query;
        }

        private List<CrystalTemplate> _crystalTemplates { get; set; }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // The list is built once and cached, so template files added to the client folder
                // after the first read are not seen by this instance.
                if (this._crystalTemplates == null)
                {
                    this._crystalTemplates = new List<CrystalTemplate>();
                    // Template 1 is added without checking that its file exists; CanExportCrystal
                    // checks that file instead.
                    CrystalTemplate crystalReportTemplate1 = new CrystalTemplate(1, "Template 1", Resources.Crystals_PaperPerSupplierReport_Description, @"PaperPerSupplierReport\PaperPerSupplierCrystal.rpt");
                    this._crystalTemplates.Add(crystalReportTemplate1);

                    // At most one Template 2 is added: the without-document file wins, and the
                    // total file is used only when it is missing. In that case
                    // TotalPaperPerSupplierCrystal.rpt also becomes Template 4 below, so two
                    // entries point at the same file.
                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierCrystalWithoutDocument.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(2, "Template 2", Resources.Crystals_PaperPerSupplierWithoutDocument_Description, @"PaperPerSupplierReport\PaperPerSupplierCrystalWithoutDocument.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }
                    else if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(2, "Template 2", Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    // Templates 3 to 9 are each added only when their file exists under the client
                    // template path, so ids can have gaps. For example, with only the files for
                    // templates 1 and 7 present, the list holds ids 1 and 7.
                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(3, "Template 3", Resources.Crystals_PaperPerSupplierHeightPaperTypeReport_Description, @"PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(4, "Template 4", Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystalWithoutDocument.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(5, "Template 5", Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystalWithoutDocument.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierHeightPaperTypeCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(6, "Template 6", Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierHeightPaperTypeCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierHeightMatrixCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(7, "Template 7", Resources.Crystals_PaperPerSupplierHeightMatrixCrystal_Description, @"PaperPerSupplierReport\PaperPerSupplierHeightMatrixCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierHeightMatrixWithSupplierCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(8, "Template 8", Resources.Crystals_PaperPerSupplierHeightMatrixWithSupplierCrystal_Description, @"PaperPerSupplierReport\PaperPerSupplierHeightMatrixWithSupplierCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeConsumedCrystal.rpt"))
                    {
                        CrystalTemplate crystalReportTemplate = new CrystalTemplate(9, "Template 9", Resources.Crystals_PaperPerSupplierHeightPaperTypeConsumedReport_Description, @"PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeConsumedCrystal.rpt");
                        this._crystalTemplates.Add(crystalReportTemplate);
                    }
                }

                return this._crystalTemplates;
            }
        }

        #endregion

        #region Exporter

        public override bool CanExportCrystal()
        {
            // Export is refused when the file of Template 1 is absent, whatever other template
            // files exist.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierCrystal.rpt"))
                return false;
            // ValidateFilter below always returns true, so only the file check can block export.
            if (!this.ValidateFilter())
                return false;

            return true;
        }

        /// <summary>
        /// Because this is async void, the caller does not wait for it. The viewer gets deposit,
        /// deposit type, date, product, supplier and matrix value type; OlderThan and LighterThan
        /// appear only in GetCustomQuery.
        /// </summary>
        public override async void ExportCrystal()
        {
            string crystalTemplatePath = await this.GetCrystalTemplatePath();

            // A null or empty path from GetCrystalTemplatePath ends the export without opening
            // anything.
            if (!string.IsNullOrEmpty(crystalTemplatePath))
            {
                PaperPerSupplierReportCrystalViewerViewModel paperPerSupplierReportCrystalViewerViewModel = new PaperPerSupplierReportCrystalViewerViewModel(crystalTemplatePath, this.DepositId, this.DepositTypeId, this.SituationAtDate, this.ProductId, this.SupplierId, this.PaperRollHeightMatrixValueType);
                // The viewer opens maximized and centred with manual sizing, so it does not shrink
                // to fit its content.
                CrystalViewerWindow crystalViewerWindow = new CrystalViewerWindow(paperPerSupplierReportCrystalViewerViewModel) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized };
                WindowsManager.OpenWindow(crystalViewerWindow, "Views.MainWindow.Menu.Items.PaperPerSupplierProductTransactionRowsReport.Text");
            }
        }

        /// <summary>
        /// Accepts any combination of filters, including none; missing values become NULL, or the
        /// current time for the date, in GetCustomQuery.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
    }
}
