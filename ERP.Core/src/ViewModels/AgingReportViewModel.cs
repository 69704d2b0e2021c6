/*
 * Holds the filter of the stock aging report and passes it on two ways. ManageQueryParams copies
 * it into the report's SQL command, and ExportCrystal opens a maximized Crystal viewer on the
 * chosen template with the same values. The filter is a number of days plus optional product,
 * product group, category and supplier ids, each raising change notification. SeeDetails goes only
 * to the viewer, never to the query.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.Properties;
using ERP.Core.SolmelioReports.AgingReport;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Stock aging report: the stock held longer than the given days, by product, product group,
    /// category and supplier; its Crystal templates show it by quantity, by value or grouped by
    /// order.
    /// </summary>
    public class AgingReportViewModel : BaseDynaReportViewModel
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private List<CrystalTemplate> _crystalTemplates;
        /// <summary>
        /// Defaults to 20 days. Zero or more passes ValidateFilter, and a negative value disables
        /// the Crystal export.
        /// </summary>
        private decimal _daysInStock = 20;
        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _supplierId;
        private bool _seeDetails;

        /// <summary>
        /// Created on first read with the report's Window, then reused on every later read.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));

        public decimal DaysInStock
        {
            get => _daysInStock;
            set
            {
                _daysInStock = value;
                NotifyPropertyChanged(nameof(DaysInStock));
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

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public bool SeeDetails
        {
            get => _seeDetails;
            set
            {
                _seeDetails = value;
                NotifyPropertyChanged(nameof(SeeDetails));
            }
        }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // The three templates are built on first read and kept, so later reads return the
                // same list.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>
                    {
                        new CrystalTemplate(1, "Template 1", Resources.Crystals_AgingReport_Description, @"AgingReport\AgingReportCrystal.rpt"),
                        new CrystalTemplate(2, "Template 2", Resources.Crystals_AgingValueReport_Description, @"AgingReport\AgingValueReportCrystal.rpt"),
                        new CrystalTemplate(3, "Template 3", Resources.Crystals_AgingReportGroupedByOrder_Description, @"AgingReport\AgingReportGroupedByOrderCrystal.rpt")
                    };
                }

                return _crystalTemplates;
            }
        }

        public AgingReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// Only the days are checked; every id may be null, which leaves that filter unset.
        /// </summary>
        public override bool ValidateFilter() => DaysInStock >= 0;

        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            // The nullable ids go through the same helper as the days, so every parameter is
            // always added even when its filter is unset.
            sqlCommand.Parameters.AddWithNullableValue("@DaysInStock", DaysInStock);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
        }

        /// <summary>
        /// Export needs at least one available template and a valid filter; with DaysInStock at -1
        /// it stays disabled.
        /// </summary>
        public override bool CanExportCrystal() => AvailableCrystalTemplates.Count > 0 && ValidateFilter();

        /// <summary>
        /// The method is async void because it overrides a void method; the window opens only after
        /// the template path has been awaited.
        /// </summary>
        public override async void ExportCrystal()
        {
            var path = await GetCrystalTemplatePath();
            // A null or empty path ends the export without opening any window.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // The viewer gets the filter values as they are now, including SeeDetails; later edits
            // to the filter do not reach a window that is already open.
            var viewerViewModel = new AgingReportCrystalViewerViewModel(path, DaysInStock, ProductId, ProductGroupId, ProductCategoryId, SupplierId, SeeDetails);
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            }, "Views.MainWindow.Menu.Items.AgingReport.Text");
        }
    }
}
