/*
 * Collects the filters for the purchase catalogues report: supplier, product, group, category,
 * status and grouping. The dyna report path receives all of them except the grouping as SQL
 * parameters in ManageQueryParams. The Crystal path passes all six to a viewer view model, shown
 * in a maximized window. There is exactly one Crystal template.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PurchaseCatalogsReport;
using ERP.Core.Properties;
using ERP.Core.SolmelioReports.PurchaseCatalogsReport;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Purchase catalogues report: the catalogues of a supplier and product, active, not active or
    /// all, grouped by supplier or by product in its Crystal template.
    /// </summary>
    public class PurchaseCatalogsReportViewModel : BaseDynaReportViewModel
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private List<CrystalTemplate> _crystalTemplates;
        private int? _supplierId;
        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;
        /// <summary>
        /// New reports start with active catalogues only and with grouping by supplier.
        /// </summary>
        private PurchaseCatalogStatus _purchaseCatalogStatus = PurchaseCatalogStatus.ACTIVE;
        private GroupBy _groupBy = GroupBy.SUPPLIER;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));

        /// <summary>
        /// Rebuilt on every read. The labels are the enum member names, not localized text.
        /// </summary>
        public Dictionary<PurchaseCatalogStatus, string> PurchaseCatalogStatusComboItems =>
            Enum.GetValues(typeof(PurchaseCatalogStatus)).Cast<PurchaseCatalogStatus>().ToDictionary(x => x, x => x.ToString());

        public Dictionary<GroupBy, string> GroupByComboItems =>
            Enum.GetValues(typeof(GroupBy)).Cast<GroupBy>().ToDictionary(x => x, x => x.ToString());

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public PurchaseCatalogStatus PurchaseCatalogStatus
        {
            get => _purchaseCatalogStatus;
            set
            {
                _purchaseCatalogStatus = value;
                NotifyPropertyChanged(nameof(PurchaseCatalogStatus));
            }
        }

        public GroupBy GroupBy
        {
            get => _groupBy;
            set
            {
                _groupBy = value;
                NotifyPropertyChanged(nameof(GroupBy));
            }
        }

        /// <summary>
        /// Created once, on first read, with id 1 and a path relative to the report folder.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates =>
            _crystalTemplates ?? (_crystalTemplates = new List<CrystalTemplate>
            {
                new CrystalTemplate(1, "Template 1", Resources.Views_MainWindow_Menu_Items_PurchaseCatalogsReport_Text, @"PurchaseCatalogsReport\PurchaseCatalogsReportCrystal.rpt")
            });

        public PurchaseCatalogsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// Every filter is optional, so any combination is accepted.
        /// </summary>
        public override bool ValidateFilter() => true;

        /// <summary>
        /// @OnlyActive is 1 for all catalogues and 0 for the ones not active, as the Crystal
        /// template's command takes it; null leaves the active ones.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            // Each optional id is added as it stands, so an id left unset goes in as null.
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            // Any status other than ALL and NOTACTIVE, including the default ACTIVE, gives null.
            sqlCommand.Parameters.AddWithNullableValue("@OnlyActive", PurchaseCatalogStatus == PurchaseCatalogStatus.ALL ? 1 : PurchaseCatalogStatus == PurchaseCatalogStatus.NOTACTIVE ? 0 : (int?)null);
        }

        /// <summary>
        /// Enabled only when the base reports at least one available Crystal template.
        /// </summary>
        public override bool CanExportCrystal() => AvailableCrystalTemplates.Count > 0;

        public override void ExportCrystal()
        {
            // Takes the filter values as they are at the moment of export. GroupBy reaches only
            // this viewer, never the SQL parameters.
            var viewerViewModel = new PurchaseCatalogsReportCrystalViewerViewModel(SupplierId, ProductId, ProductGroupId, ProductCategoryId, PurchaseCatalogStatus, GroupBy);
            // The viewer opens maximized and centred with manual sizing, and its title is given as
            // a resource key.
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            }, "Views.MainWindow.Menu.Items.PurchaseCatalogsReport.Text");
        }
    }
}
