/*
 * Drives a report of materials used in BOM routings, with one template for cliches ("BRMR_01") and
 * one for cutters ("BRMR_02"), chosen by the selected template's UniqueCode. The UI sets the
 * nullable filter properties, and GetCustomQuery splices their values into the template's SQL by
 * replacing "@Name = NULL" placeholders. Search lists and combo lookups are built the first time
 * they are read and then cached. Choosing a cutter or stereo selects its product group, clearing
 * the product group clears the cliche and cutter ids, and switching template clears the product
 * group. Crystal export and bulk status editing open child windows that receive the current
 * filters or the selected rows.
 */
using ERP.Core.DynaReports.BomRoutingMaterialsReports;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.BomRoutingMaterialsReports;
using ERP.Core.ViewModels.DynaReports;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using ZetaLongPaths;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Builds on the base dyna report view model and overrides its query customization, Crystal
    /// export and filter validation hooks.
    /// </summary>
    public class BomRoutingMaterialsReportViewModel: BaseDynaReportViewModel
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read with the owning Window and reused for the life of this view model.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        /// <summary>
        /// Product search restricted to cutters, and to the chosen product group when one is set;
        /// built and wired only on first read.
        /// </summary>
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // The setting is read once, when the list is created, so a later change to it
                    // does not affect this list.
                    var cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes" + ":Cutter");
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                       .Add(x => x.ProductGroup.Material.ProductTypeId == cutterId);
                    // The lambda reads the ProductGroupId property instead of a copy, so the
                    // filter follows whatever group is set when the query is built; with no group
                    // the condition is true and filters nothing.
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                       .Add(x => ProductGroupId.HasValue ? x.ProductGroupId == ProductGroupId.Value : true);
                    // A picked cutter pushes its product group into the group search list, while a
                    // null selection leaves the group as it is.
                    _cuttersSearchListViewModel.OnSelectedModelChanged = model =>
                    {
                        if (model != null)
                        {
                            ProductGroupsDynaSearchListViewModel.SetSelectedModel(model.Entity.ProductGroupId);
                        }
                    };
                }
                return _cuttersSearchListViewModel;
            }
        }

        private BomsSearchListViewModel _bomsSearchListViewModel;
        /// <summary>
        /// Created on first read and cached.
        /// </summary>
        public BomsSearchListViewModel BomsSearchListViewModel
        {
            get
            {
                if (_bomsSearchListViewModel == null)
                {
                    _bomsSearchListViewModel = new BomsSearchListViewModel(Window);
                }
                return _bomsSearchListViewModel;
            }
        }

        private ProductGroupsDynaSearchListViewModel _productGroupsDynaSearchListViewModel;
        /// <summary>
        /// Product group search whose rows are limited to the product type of the current template.
        /// </summary>
        public ProductGroupsDynaSearchListViewModel ProductGroupsDynaSearchListViewModel
        {
            get
            {
                if (_productGroupsDynaSearchListViewModel == null)
                {
                    _productGroupsDynaSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
                    // SelectedProductTypeId is read through the property, so the list shows cliche
                    // groups for "BRMR_01" and cutter groups otherwise.
                    _productGroupsDynaSearchListViewModel.DefaultWhereExpressions.Add(
                        x => x.ProductTypeId == SelectedProductTypeId);
                }
                return _productGroupsDynaSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _stereosSearchListViewModel;
        /// <summary>
        /// Same wiring as the cutter list, but it keeps products whose material type is the cliche
        /// type.
        /// </summary>
        public ProductsSearchListViewModel StereosSearchListViewModel
        {
            get
            {
                if (_stereosSearchListViewModel == null)
                {
                    _stereosSearchListViewModel = new ProductsSearchListViewModel(Window);
                    var clicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes" + ":Cliche");
                    _stereosSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                        .Add(x => x.ProductGroup.Material.ProductTypeId == clicheId);
                    _stereosSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                       .Add(x => ProductGroupId.HasValue ? x.ProductGroupId == ProductGroupId.Value : true);
                    _stereosSearchListViewModel.OnSelectedModelChanged = model =>
                    {
                        if (model != null)
                        {
                            ProductGroupsDynaSearchListViewModel.SetSelectedModel(model.Entity.ProductGroupId);
                        }
                    };
                }
                return _stereosSearchListViewModel;
            }
        }

        private Dictionary<int, string> _bomStatusComboItems;
        /// <summary>
        /// Loaded once from non-deleted BOM statuses and keyed by Id, with a null description shown
        /// as an empty string.
        /// </summary>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    // The model is disposed as soon as the dictionary is built.
                    using (var model = new BomStatusModel())
                    {
                        _bomStatusComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = (x.Description?? "") }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bomStatusComboItems;
            }
        }

        private Dictionary<int, string> _depositLocationsComboItems;
        /// <summary>
        /// Non-deleted deposit locations keyed by Id, loaded on first read and cached afterwards.
        /// </summary>
        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    using (var model = new DepositLocationModel())
                    {
                        _depositLocationsComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _depositLocationsComboItems;
            }
        }

        /// <summary>
        /// Binding wrapper over SelectedTemplate. Setting it resets ProductGroupId, which in turn
        /// clears CutterId and ClicheId, so material filters from the previous template's type are
        /// dropped.
        /// </summary>
        public DynaReportMapDynaReportTemplate CustomSelectedTemplate
        {
            get { return SelectedTemplate; }
            set 
            {
                SelectedTemplate = value;
                ProductGroupId = null;
            }
        }


        /// <summary>
        /// Recomputed from settings on every read; it defaults to the cutter type and switches to
        /// the cliche type only when the selected template is "BRMR_01", so with no template the
        /// cutter type is used.
        /// </summary>
        public int SelectedProductTypeId
        {
            get
            {
                var _productTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes" + ":Cutter");
                if (SelectedTemplate != null && SelectedTemplate.UniqueCode == "BRMR_01")
                {
                    _productTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes" + ":Cliche");
                }
                return _productTypeId;
            }
        }

        private int? _customerId;
        /// <summary>
        /// Like the other nullable filters below, a null or zero value leaves its SQL placeholder
        /// at NULL; setting it raises the change notification for the binding.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }

            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _bomStatusId;
        public int? BomStatusId
        {
            get
            {
                return _bomStatusId;
            }

            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged("BomStatusId");
            }
        }

        private int? _locationId;
        public int? LocationId
        {
            get
            {
                return _locationId;
            }

            set
            {
                _locationId = value;
                NotifyPropertyChanged("LocationId");
            }
        }

        private string _locationCode;
        public string LocationCode
        {
            get
            {
                return _locationCode;
            }

            set
            {
                _locationCode = value;
                NotifyPropertyChanged("LocationCode");
            }
        }

        private int? _bomId;
        public int? BomId
        {
            get
            {
                return _bomId;
            }

            set
            {
                _bomId = value;
                NotifyPropertyChanged("BomId");
            }
        }

        private int? _daysUnused;
        /// <summary>
        /// Used only when non-zero, and written into the query as a whole number.
        /// </summary>
        public int? DaysUnused
        {
            get
            {
                return _daysUnused;
            }

            set
            {
                _daysUnused = value;
                NotifyPropertyChanged("DaysUnused");
            }
        }

        private int? _clicheId;
        public int? ClicheId
        {
            get
            {
                return _clicheId;
            }

            set
            {
                _clicheId = value;
                NotifyPropertyChanged("ClicheId");
            }
        }

        private int? _cutterId;
        public int? CutterId
        {
            get
            {
                return _cutterId;
            }

            set
            {
                _cutterId = value;
                NotifyPropertyChanged("CutterId");
            }
        }

        private int? _productGroupId;
        /// <summary>
        /// Filter on product group. It is also read by the cutter and stereo search filters.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }

            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
                // Clearing the group cascades to CutterId and ClicheId. Setting a new non-null
                // group keeps them, and the group's own notification is raised before the cascade.
                if (!ProductGroupId.HasValue)
                {
                    CutterId = null;
                    ClicheId = null;
                }
            }
        }

        private DelegateCommand _bulkEditSystemStatusCommand;
        /// <summary>
        /// Built on first read. It ignores its parameter and can run only while rows are selected.
        /// </summary>
        public DelegateCommand BulkEditSystemStatusCommand
        {
            get
            {
                if (_bulkEditSystemStatusCommand == null)
                {
                    _bulkEditSystemStatusCommand = new DelegateCommand(param =>
                    {
                        BulkEditSystemStatus();
                    },
                    param =>
                    {
                        return CanBulkEditSystemStatus();
                    });
                }
                return _bulkEditSystemStatusCommand;
            }
        }

        /// <summary>
        /// The template code goes to the base class, and the window actions bind back to this
        /// instance.
        /// </summary>
        public BomRoutingMaterialsReportViewModel(string dynaReportTemplate) : base(dynaReportTemplate)
        {
            WindowActions = new BomRoutingMaterialsReportWindowActions() { DataContext = this };
        }

        /// <summary>
        /// Runs on each validation tick to re-query CanExecute, so the bulk edit button follows
        /// changes in the selection.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.BulkEditSystemStatusCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        
        public override string GetCustomQuery(string query)
        {            
            var _customSql = new StringBuilder();
            _customSql.AppendLine(query);
            if (!DaysUnused.IsNullOrZero())
            {
                _customSql.Replace("@DaysUnused = NULL", "@DaysUnused = " + DaysUnused);
            }
            if (!BomId.IsNullOrZero())
            {
                _customSql.Replace("@BomId = NULL", "@BomId = " + BomId);
            }
            if (!BomStatusId.IsNullOrZero())
            {
                _customSql.Replace("@StatusId = NULL", "@StatusId = " + BomStatusId);
            }
            if (!CustomerId.IsNullOrZero())
            {
                _customSql.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);
            }
            if (!LocationId.IsNullOrZero())
            {
                _customSql.Replace("@LocationId = NULL", "@LocationId = " + LocationId);
            }
            if (!string.IsNullOrWhiteSpace(LocationCode))
            {
                // The text value is quoted and its single quotes are doubled, so O'Neil becomes
                // 'O''Neil'.
                _customSql.Replace("@LocationCode = NULL", "@LocationCode = '" + LocationCode.Replace("'", "''") + "'");
            }
            if (!ProductGroupId.IsNullOrZero())
            {
                _customSql.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
            }
            // SelectedTemplate must be non-null here. The cliche id is applied only for "BRMR_01"
            // and the cutter id only for "BRMR_02", so an id left over from the other template is
            // ignored.
            if (SelectedTemplate.UniqueCode == "BRMR_01" && !ClicheId.IsNullOrZero())
            {
                _customSql.Replace("@ClicheId = NULL", "@ClicheId = " + ClicheId);
            }
            if (SelectedTemplate.UniqueCode == "BRMR_02" && !CutterId.IsNullOrZero())
            {
                _customSql.Replace("@CutterId = NULL", "@CutterId = " + CutterId);
            }

            return _customSql.ToString();
        }

        /// <summary>
        /// Export is allowed only with a template, and for the two known codes only when the
        /// matching .rpt file exists under the client Crystal templates path in the
        /// BomRoutingMaterialsReports folder. Any other code passes without a file check.
        /// </summary>
        public override bool CanExportCrystal()
        {
            if (SelectedTemplate == null)
            {
                return false;
            }
            if (SelectedTemplate.UniqueCode == "BRMR_01" && !ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\BomRoutingMaterialsReports" + "\\" + "BomRoutingMaterialsClichesReportCrystal.rpt"))
            {
                return false;
            }
            if (SelectedTemplate.UniqueCode == "BRMR_02" && !ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\BomRoutingMaterialsReports" + "\\" + "BomRoutingMaterialsCuttersReportCrystal.rpt"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every template except "BRMR_02" is treated as the cliche report. The title is a resource
        /// key string that depends on which report is chosen.
        /// </summary>
        public override async void ExportCrystal()
        {
            var isCliche = true;
            var title = "Crystals.BomRoutingMaterialsReports.ClichesCrystal.Description";
            if (SelectedTemplate.UniqueCode == "BRMR_02")
            {
                isCliche = false;
                title = "Crystals.BomRoutingMaterialsReports.CuttersCrystal.Description";
            }
            // The viewer gets every filter value plus the cliche flag, so it works on its own copy
            // of the current filter state.
            var viewerViewModel = new BomRoutingMaterialsReportsCrystalViewerViewModel(CustomerId, ClicheId, CutterId, BomStatusId, BomId, DaysUnused, LocationId, LocationCode, ProductGroupId, isCliche);

            // Opened centered and maximized with manual sizing.
            var childWindow = new CrystalViewerWindow(viewerViewModel)
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Maximized
            };

            WindowsManager.OpenWindow(childWindow, title);
        }

        /// <summary>
        /// The flag is true when the template code contains "01", which makes "BRMR_01" the cliche
        /// case. The dialog is modal over this window, and its title comes from the resource
        /// string.
        /// </summary>
        private async void BulkEditSystemStatus()
        {
            var childWindow = new Child(new BomRoutingMaterialsReportBulkEditSystemStatus(SelectedItems, SelectedTemplate.UniqueCode.Contains("01")));
            childWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            childWindow.WindowState = System.Windows.WindowState.Maximized;

            // Fixed size of 1000 by 500.
            childWindow.SetStaticDimensions(1000, 500);

            WindowsManager.OpenWindowDialog(childWindow, this.Window, SystemStatus_SystemStatusEdit_Title_Label);
        }

        /// <summary>
        /// True as soon as any row is selected. It backs the command's CanExecute.
        /// </summary>
        private bool CanBulkEditSystemStatus()
        {
            return SelectedItems.Any();
        }

        /// <summary>
        /// Every filter is optional, so any combination, including none, is accepted.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
    }
}
