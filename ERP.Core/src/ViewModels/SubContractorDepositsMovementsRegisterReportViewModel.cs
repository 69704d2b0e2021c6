/*
 * Holds the filter choices for a sub-contractor deposit movements report and turns them into that
 * report's SQL and Crystal output. Combo box lists are loaded once from the data models and kept.
 * Choosing a deposit clears the cached deposit-type list, and the next read of that list also sets
 * DepositTypeId to the deposit's own type. GetCustomQuery swaps each selected filter into the
 * query text, and Crystal export needs the template file plus a passing validator, which asks for
 * a product group only when the user has assigned groups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using ERP.Core.Data;
using ERP.Core.DynaReports;
using ERP.Core.DynaReports.SubContractorDepositsMovementsRegisterReport;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class SubContractorDepositsMovementsRegisterReportViewModel : BaseDynaReportViewModel
    {
        #region Atributos privados

        /// <summary>
        /// Created on first read of ProductsSearchListViewModel, which the ProductGroupId setter
        /// also reads.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _depositTypesComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productGroupId;
        private int? _productId;
        private int? _depositId;
        private int? _depositTypeId;
        /// <summary>
        /// Default range runs from one month before today to today.
        /// </summary>
        private DateTime? _startDate = DateTime.Today.AddMonths(-1);
        private DateTime? _endDate = DateTime.Today;
        private DateTime? _printDate = DateTime.Today;

        #endregion

        #region Atributos Públicos

        /// <summary>
        /// Filled once in the constructor and read by the validator to decide whether
        /// ProductGroupId is required.
        /// </summary>
        public List<int> _userProductGroups;

        #endregion

        #region Propiedades

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Built on first use with the current Window, so setting ProductGroupId before any
                // read still creates it.
                if(_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if(_depositComboItems == null)
                {
                    using(DepositModel model = new DepositModel())
                    {
                        // Keyed by deposit Id, shown as "Code - Description", with deleted
                        // deposits left out; the result is kept, so later changes to deposits do
                        // not show until a new view model is made.
                        _depositComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(x.Id, (x.Code + " - " + x.Description)))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositComboItems;
            }
        }

        public Dictionary<int, string> DepositTypesComboItems
        {
            get
            {
                if(_depositTypesComboItems == null)
                {
                    using(ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // With a deposit chosen, its type is looked up among the non-deleted
                        // "DepositTypes" items; if none matches, FirstOrDefault gives a default
                        // pair, so DepositTypeId becomes 0.
                        if(DepositId != null)
                        {
                            using(DepositModel deposits = new DepositModel((int)DepositId, DbContext))
                            {
                                KeyValuePair<int, string> depositType = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes" && x.Id == deposits.Entity.DepositTypeId, new List<string>() { "ComboBox" })
                                    .Select(x => new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
                                    .FirstOrDefault();
                                // This getter changes state: each rebuild of the list after a
                                // deposit change overwrites any deposit type the user picked.
                                DepositTypeId = depositType.Key;
                            }
                        }
                        // The full list is built whether or not a deposit is chosen; "ComboBox" is
                        // loaded with each item so the filter on its Description works, and labels
                        // come from resource keys.
                        _depositTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" })
                            .Select(x => new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositTypesComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if(_productGroupComboItems == null)
                {
                    using(ProductGroupModel model = new ProductGroupModel())
                    {
                        _productGroupComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new KeyValuePair<int, string>(x.Id, (x.Code + " - " + x.Description)))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;

            }

        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if(_productGroupsProductCategoriesViewModel == null)
                {
                    // The setter and getter lambdas let the child view model write its choices
                    // back into ProductGroupId and ProductId, so both stay in step with this view
                    // model.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) => ProductGroupId = value, () => ProductGroupId, null, null,
                        (value) => ProductId = value, () => ProductId, false, true, true, true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                // All default where expressions are cleared, not only the group one, and then one
                // group filter is added when a group is set, so a null group leaves the product
                // search unfiltered.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if(value != null)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                // Dropping the cache and raising DepositTypesComboItems makes bound controls read
                // the list again, which rebuilds it and sets DepositTypeId from the new deposit.
                _depositTypesComboItems = null;
                NotifyPropertyChanged(nameof(DepositId));
                NotifyPropertyChanged(nameof(DepositTypesComboItems));
            }
        }

        public int? DepositTypeId
		{
			get { return _depositTypeId; }
			set
			{
				_depositTypeId = value;
                NotifyPropertyChanged(nameof(DepositTypeId));
			}
		}

		public DateTime? StartDate
		{
			get { return _startDate; }
			set
			{
				// A comparison with a null DateTime? is false, so the explicit null check is
				// needed to allow any start while no end is set; a start later than the end is
				// stored as null rather than refused.
				if (value <= EndDate || EndDate == null)
				{
					_startDate = value;
				}
				else
				{
					_startDate = null;
				}

				NotifyPropertyChanged(nameof(StartDate));
			}
		}

		public DateTime? EndDate
		{
			get { return _endDate; }
			set
			{
				// Mirrors StartDate: with an end of day 10 and a start of day 15 in the same
				// month, the end is stored as null.
				if (StartDate == null || value >= StartDate)
				{
					_endDate = value;
				}
				else
				{
					_endDate = null;
				}

				NotifyPropertyChanged(nameof(EndDate));
			}
		}

        public DateTime? PrintDate
        {
            get { return _printDate; }
            set
            {
                _printDate = value;
                NotifyPropertyChanged(nameof(PrintDate));
            }
        }

        #endregion

        #region Constructor

        public SubContractorDepositsMovementsRegisterReportViewModel(string dynareportName) : base(dynareportName)
        {
            _userProductGroups = AuthenticationHelper.GetUserProductGroups();
        }

        #endregion

        #region Métodos Públicos

        public override string GetCustomQuery(string query)
        {
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.AppendLine(query);
            // When App.IsF1 is false, @F1 is forced from NULL to 0.
            if (!App.IsF1)
            {
                queryBuilder.Replace("@F1 = NULL", "@F1 = 0");
            }
            if (!MathExtensions.IsNullOrZero(ProductId))
            {
                queryBuilder.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
            }
            if (!MathExtensions.IsNullOrZero(ProductGroupId))
            {
                queryBuilder.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
            }
            if (!MathExtensions.IsNullOrZero(DepositId))
            {
                queryBuilder.Replace("@DepositId = NULL", "@DepositId = " + DepositId);
            }
            if (!MathExtensions.IsNullOrZero(DepositTypeId))
            {
                queryBuilder.Replace("@DepositTypeId = NULL", "@DepositTypeId = " + DepositTypeId);
            }
            if (StartDate != null)
            {
                // The date is written as dd-MM-yyyy, and SQL Server CONVERT style 105 reads that
                // same day-month-year order with dashes, so the two must stay paired.
                queryBuilder.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }
            if (EndDate != null)
            {
                queryBuilder.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            return queryBuilder.ToString();
        }

        public override bool CanExportCrystal()
        {
            // Crystal export is offered only when the report's .rpt file is present under the
            // client templates folder and the filter passes validation.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorDepositsMovementsRegisterReport\\SubContractorDepositsMovementsRegisterReportCrystal.rpt"))
            {
                return false;
            }
            return ValidateFilter();
        }

        public override async void ExportCrystal()
        {
			// The viewer gets copies of the current filter values, so later edits here do not
			// change an open viewer.
			SubContractorDepositsMovementsRegisterReportCrystalViewerViewModel viewModel = new SubContractorDepositsMovementsRegisterReportCrystalViewerViewModel(ProductId, ProductGroupId, DepositId, DepositTypeId, StartDate, EndDate, PrintDate);
            // The window opens centred and maximized, with manual sizing so its content does not
            // resize it.
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel) 
            { 
                SizeToContent = SizeToContent.Manual, 
                WindowStartupLocation = WindowStartupLocation.CenterScreen, 
                WindowState = WindowState.Maximized, 
            }, "Crystals.SubContractorDepositsMovementsRegisterReport.Description");  
        }

        public override bool ValidateFilter()
        {
            // The validator is created on first validation and reused afterwards.
            if(Validator == null)
            {
                Validator = new SubContractorDepositsMovementsRegisterReportValidator();
            }
            return base.Validate();
        }

        #endregion
    }

    /// <summary>
    /// Rules are declared on the base type but cast each report to
    /// SubContractorDepositsMovementsRegisterReportViewModel, so validating any other report type
    /// with it throws InvalidCastException.
    /// </summary>
    public class SubContractorDepositsMovementsRegisterReportValidator : AbstractValidator<BaseDynaReportViewModel>
    {
        public SubContractorDepositsMovementsRegisterReportValidator()
        {

            #region Validaciones del report

            // When the user has at least one assigned product group, ProductGroupId must be set,
            // and the error message names the field with the product-group label resource.
            When((report) => ((SubContractorDepositsMovementsRegisterReportViewModel)report)._userProductGroups.Any(), () =>
            {
                RuleFor(report => ((SubContractorDepositsMovementsRegisterReportViewModel)report).ProductGroupId).NotNull().WithName(Resources.Entities_Product_Properties_ProductGroup_Label);
            });

            #endregion
        }
    }
}
