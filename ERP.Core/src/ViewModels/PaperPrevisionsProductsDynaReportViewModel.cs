/*
 * Holds the filter values of the paper previsions report, copies them into SQL parameters for the
 * query, and opens a report viewer with the same values. Setting either consumption date
 * recomputes ConsumptionDays once both dates exist. Divisor never stores null or zero, and
 * IsElaboratingByProduct decides whether PaperTypeId is sent or replaced by null. The two combo
 * dictionaries are read from the database on first access and kept for the instance's life.
 * ValidateFilter is also part of the export check, so both consumption dates are needed before the
 * report can be exported.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PaperPrevisionsProductsDynaReport;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.Helpers;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paper previsions report: what the paper products' consumption over a period foresees for
    /// the coming days, against stock and open purchase orders, by product or by paper type.
    /// </summary>
    public class PaperPrevisionsProductsDynaReportViewModel : BaseDynaReportViewModel
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Both dictionaries stay null until first read; after that, later changes in the database
        /// are not seen by this instance.
        /// </summary>
        private Dictionary<int, string> _paperTypesComboItems;
        private Dictionary<int, string> _paperPrevisionsElaborationComboItems;
        private List<CrystalTemplate> _crystalTemplates;
        private int? _productId;
        private int? _productGroupId;
        private int? _supplierId;
        private int? _paperTypeId;
        private DateTime? _purchaseOrdersFromDate;
        private DateTime? _purchaseOrdersUntilDate;
        private DateTime? _consumptionsFromDate;
        private DateTime? _consumptionsUntilDate;
        private int? _consumptionDays;
        private int? _previsionDays;
        private decimal? _previsionMarginPercentage;
        /// <summary>
        /// Starts at 1, so the parameter is never null or zero even if the user never touches it.
        /// </summary>
        private decimal? _divisor = 1;
        private int? _elaborationComboBoxId;

        /// <summary>
        /// Created on first access with the window, and kept for the instance's life.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel =>
            _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window));

        public Dictionary<int, string> PaperTypesComboItems
        {
            get
            {
                if (_paperTypesComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Only non-deleted paper types are loaded. The key is the id that
                        // PaperTypeId stores and the value is the code shown. The model is
                        // disposed as soon as the dictionary is built.
                        _paperTypesComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _paperTypesComboItems;
            }
        }

        public Dictionary<int, string> PaperPrevisionsElaborationComboItems
        {
            get
            {
                if (_paperPrevisionsElaborationComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items belong to the combo box described as PaperPrevisionsElaborations,
                        // and ComboBox is listed to be loaded with them. Each label is looked up
                        // from the item's resource key.
                        _paperPrevisionsElaborationComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PaperPrevisionsElaborations", new List<string> { "ComboBox" }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _paperPrevisionsElaborationComboItems;
            }
        }

        /// <summary>
        /// The plain filter properties store the value and notify; none of them checks it, so any
        /// combination reaches the query.
        /// </summary>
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

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? PaperTypeId
        {
            get => _paperTypeId;
            set
            {
                _paperTypeId = value;
                NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        /// <summary>
        /// The purchase order dates are optional; unlike the consumption dates, they are not part
        /// of ValidateFilter.
        /// </summary>
        public DateTime? PurchaseOrdersFromDate
        {
            get => _purchaseOrdersFromDate;
            set
            {
                _purchaseOrdersFromDate = value;
                NotifyPropertyChanged(nameof(PurchaseOrdersFromDate));
            }
        }

        public DateTime? PurchaseOrdersUntilDate
        {
            get => _purchaseOrdersUntilDate;
            set
            {
                _purchaseOrdersUntilDate = value;
                NotifyPropertyChanged(nameof(PurchaseOrdersUntilDate));
            }
        }

        /// <summary>
        /// With both consumption dates set, the consumption days become the business days between
        /// them.
        /// </summary>
        public DateTime? ConsumptionsFromDate
        {
            get => _consumptionsFromDate;
            set
            {
                _consumptionsFromDate = value;
                // Recomputed only when both dates have values; clearing one date leaves
                // ConsumptionDays at its last computed or typed value.
                if (_consumptionsFromDate.HasValue && ConsumptionsUntilDate.HasValue)
                {
                    // Goes through the ConsumptionDays setter, so that change notification is
                    // raised before this property's own.
                    ConsumptionDays = Utility.GetBusinessDays(_consumptionsFromDate.Value, ConsumptionsUntilDate.Value);
                }
                NotifyPropertyChanged(nameof(ConsumptionsFromDate));
            }
        }

        public DateTime? ConsumptionsUntilDate
        {
            get => _consumptionsUntilDate;
            set
            {
                _consumptionsUntilDate = value;
                if (ConsumptionsFromDate.HasValue && _consumptionsUntilDate.HasValue)
                {
                    ConsumptionDays = Utility.GetBusinessDays(ConsumptionsFromDate.Value, _consumptionsUntilDate.Value);
                }
                NotifyPropertyChanged(nameof(ConsumptionsUntilDate));
            }
        }

        /// <summary>
        /// Can also be set directly, but a later change to either consumption date overwrites a
        /// typed value.
        /// </summary>
        public int? ConsumptionDays
        {
            get => _consumptionDays;
            set
            {
                _consumptionDays = value;
                NotifyPropertyChanged(nameof(ConsumptionDays));
            }
        }

        public int? PrevisionDays
        {
            get => _previsionDays;
            set
            {
                _previsionDays = value;
                NotifyPropertyChanged(nameof(PrevisionDays));
            }
        }

        /// <summary>
        /// Passed through unchanged; no range is enforced here.
        /// </summary>
        public decimal? PrevisionMarginPercentage
        {
            get => _previsionMarginPercentage;
            set
            {
                _previsionMarginPercentage = value;
                NotifyPropertyChanged(nameof(PrevisionMarginPercentage));
            }
        }

        /// <summary>
        /// A null or zero divisor is kept as 1, as the quantities are divided by it.
        /// </summary>
        public decimal? Divisor
        {
            get => _divisor;
            set
            {
                // For example, 0 or null stores 1, while 2.5 is kept. The notification is raised
                // either way, so a bound control that sent 0 is told to read back 1.
                _divisor = !value.IsNullOrZero() ? value : 1;
                NotifyPropertyChanged(nameof(Divisor));
            }
        }

        public int? ElaborationComboBoxId
        {
            get => _elaborationComboBoxId;
            set
            {
                _elaborationComboBoxId = value;
                NotifyPropertyChanged(nameof(ElaborationComboBoxId));
            }
        }

        /// <summary>
        /// With no elaboration chosen the report runs by product.
        /// </summary>
        public bool IsElaboratingByProduct => ElaborationComboBoxId.IsNullOrZero()
            || ElaborationComboBoxId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaperPrevisionsElaborations:Product");

        /// <summary>
        /// Three fixed templates with ids 1 to 3, built on first read and kept for the instance's
        /// life.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>
                    {
                        new CrystalTemplate(1, "Template 1", Resources.Crystals_PaperPrevisionsProductsDynaReport_Description, @"PaperPrevisionsProductsDynaReport\PaperPrevisionsProductsDynaReportCrystal.rpt"),
                        new CrystalTemplate(2, "Template 2", Resources.Crystals_PaperPrevisionsProductsByProductDynaReport_Description, @"PaperPrevisionsProductsDynaReport\PaperPrevisionsProductsByProductDynaReportCrystal.rpt"),
                        new CrystalTemplate(3, "Template 3", Resources.Crystals_PaperPrevisionsProductsByPaperTypeDynaReport_Description, @"PaperPrevisionsProductsDynaReport\PaperPrevisionsProductsByPaperTypeDynaReportCrystal.rpt")
                    };
                }

                return _crystalTemplates;
            }
        }

        /// <summary>
        /// Only passes the report name to the base class; every filter starts empty apart from
        /// Divisor.
        /// </summary>
        public PaperPrevisionsProductsDynaReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        /// <summary>
        /// The consumption period is what the previsions are worked out from: both its dates are
        /// needed.
        /// </summary>
        public override bool ValidateFilter() => ConsumptionsFromDate.HasValue && ConsumptionsUntilDate.HasValue;

        /// <summary>
        /// Adds one parameter per filter, null values included.
        /// </summary>
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
            // When the report runs by product, the paper type is sent as null, so a type picked
            // earlier in by-type mode does not narrow the result.
            sqlCommand.Parameters.AddWithNullableValue("@PaperTypeId", IsElaboratingByProduct ? null : PaperTypeId);
            sqlCommand.Parameters.AddWithNullableValue("@PurchaseOrdersFrom", PurchaseOrdersFromDate);
            sqlCommand.Parameters.AddWithNullableValue("@PurchaseOrdersUntil", PurchaseOrdersUntilDate);
            sqlCommand.Parameters.AddWithNullableValue("@ConsumedFrom", ConsumptionsFromDate);
            sqlCommand.Parameters.AddWithNullableValue("@ConsumedUntil", ConsumptionsUntilDate);
            sqlCommand.Parameters.AddWithNullableValue("@ConsumptionDays", ConsumptionDays);
            sqlCommand.Parameters.AddWithNullableValue("@PrevisionDays", PrevisionDays);
            sqlCommand.Parameters.AddWithNullableValue("@PrevisionMarginPercentage", PrevisionMarginPercentage);
            // Divisor always holds a non-null, non-zero value here because of its setter.
            sqlCommand.Parameters.AddWithNullableValue("@Divisor", Divisor);
        }

        /// <summary>
        /// Export needs at least one available template and both consumption dates.
        /// </summary>
        public override bool CanExportCrystal() => AvailableCrystalTemplates.Count > 0 && ValidateFilter();

        /// <summary>
        /// Runs to its first await and returns; the window opens later, once the template path is
        /// known.
        /// </summary>
        public override async void ExportCrystal()
        {
            var path = await GetCrystalTemplatePath();
            // A null or empty path ends the export without opening a window.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // Takes the same filter values as ManageQueryParams, with the same by-product rule for
            // PaperTypeId. The arguments bind by position, so their order must follow the viewer's
            // constructor.
            var viewerViewModel = new PaperPrevisionsProductsDynaReportCrystalViewerViewModel(path, ProductGroupId, ProductId, PurchaseOrdersFromDate, PurchaseOrdersUntilDate,
                ConsumptionsFromDate, ConsumptionsUntilDate, ConsumptionDays, PrevisionDays, PrevisionMarginPercentage, Divisor, IsElaboratingByProduct ? null : PaperTypeId);
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            }, "Views.MainWindow.Menu.Items.PaperPrevisionsProductsReport.Text");
        }
    }
}
