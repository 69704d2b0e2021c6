/*
 * Holds the filters for a deposit movements report: product, product group, deposit, deposit type,
 * party treatment, a date range and a print date. Lookup lists for the combo boxes are loaded from
 * the database on first read and then cached. GetCustomQuery turns the chosen filters into a query
 * by replacing "= NULL" parameter defaults with concrete values. Crystal export needs an existing
 * template file and a passing validation, then opens a viewer window with the current filter
 * values. The validator requires a product group whenever the signed-in user has any product
 * groups assigned.
 */
#region

using DocumentFormat.OpenXml.EMMA;
using DocumentFormat.OpenXml.VariantTypes;
using DynaConnect;
using ERP.Core.DynaReports.DepositsMovementsRegisterReport;
using ERP.Core.Helpers;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using LinqKit;
using MahApps.Metro.Controls;
using MiniExcelLibs;
using Newtonsoft.Json;
using SpreadsheetLight;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Security.Policy;
using System.Text;
using ZetaLongPaths;
using Path = System.IO.Path;
using ProductGroup = ERP.Database.ProductGroup;

#endregion

namespace ERP.Core.ViewModels;


public class DepositsMovementsRegisterReportViewModel : BaseDynaReportViewModel
{
	/// <summary>
	/// Created on first read of ProductsSearchListViewModel, using the current Window.
	/// </summary>
	private ProductsSearchListViewModel _productsSearchListViewModel;

	private Dictionary<int, string> _depositComboItems;
	
	/// <summary>
	/// Filled once in the constructor; the validator reads it to decide whether a product group is
	/// mandatory.
	/// </summary>
	public List<int> _userProductGroups;

	public ProductsSearchListViewModel ProductsSearchListViewModel
	{
		get
		{
			if (_productsSearchListViewModel == null)
			{
				_productsSearchListViewModel = new ProductsSearchListViewModel(Window);
			}

			return _productsSearchListViewModel;
		}
		set => _productsSearchListViewModel = value;
	}

	public Dictionary<int, string> DepositsComboItems
	{
		get
		{
			if (_depositComboItems == null)
			{
				using (var entityModel = new DepositModel())
				{
					// Keys are deposit ids and labels read "Code - Description", for non-deleted
					// deposits only; nothing resets this cache, so it stays as first loaded.
					_depositComboItems = entityModel.GetEntities(x => !x.IsDeleted)
						.Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
				}
			}

			return _depositComboItems;
		}
	}

	private Dictionary<int, string> _depositTypesComboItems;

	public Dictionary<int, string> DepositTypesComboItems
	{
		get
		{
			if (_depositTypesComboItems == null)
			{
                using ComboBoxItemModel entityModel = new ComboBoxItemModel();
				// With a deposit selected, DepositTypeId is first set to that deposit's own type,
				// among non-deleted "DepositTypes" items. If no item matches, FirstOrDefault
				// returns a default pair whose Key is 0, which GetCustomQuery treats as no filter.
				if(DepositId.HasValue)
				{
                    using DepositModel depositModel = new DepositModel((int)DepositId, DbContext);
                    DepositTypeId = entityModel
					    .GetEntities(x =>  !x.IsDeleted
											&& x.ComboBox.Description == "DepositTypes" && x.Id == depositModel.Entity.DepositTypeId, new []{"ComboBox"})
					    .Select(x =>
						    new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
					    .FirstOrDefault().Key;
				}
				
				// Rebuilt on the first read after the DepositId setter clears the cache.
				_depositTypesComboItems = entityModel
					.GetEntities(x =>  !x.IsDeleted
										&& x.ComboBox.Description == "DepositTypes", new []{"ComboBox"})
					.Select(x =>
						new KeyValuePair<int, string>(x.Id, App.Resources.GetByKey(x.NameResourceKey)))
					.ToDictionary(x => x.Key, x => x.Value);
			}

			return _depositTypesComboItems;
		}
	}

	private Dictionary<int, string> _productGroupComboItems;

	public Dictionary<int, string> ProductGroupComboItems
	{
		get
		{
			if (_productGroupComboItems == null)
			{
				using (var entityModel = new ProductGroupModel())
				{
					_productGroupComboItems = entityModel.GetEntities(x => !x.IsDeleted)
						.Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
				}
			}

			return _productGroupComboItems;
		}
	}

	private Dictionary<int, string> _partyTreatmentComboItems;

	public Dictionary<int, string> PartyTreatmentComboItems
	{
		get
		{
			if (_partyTreatmentComboItems == null)
			{
				using ComboBoxItemModel entityModel = new ComboBoxItemModel();
				_partyTreatmentComboItems = entityModel
					.GetEntities(x => !x.IsDeleted
						&& x.ComboBox.Description == "PartyTreatment", new []{"ComboBox"})
					.ToDictionary(x => x.Id,
						x => App.Resources.GetByKey(x.NameResourceKey));
			}

			return _partyTreatmentComboItems;
		}
	}

	private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

	public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
	{
		get
		{
			if (_productGroupsProductCategoriesViewModel == null)
			{
				// Changes from the child view model go through the ProductGroupId and ProductId
				// setters, so the product search filter follows them; unset values are read back
				// as 0.
				_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId ?? 0,
					null, null, value => ProductId = value,
					() => ProductId ?? 0,
					false, true);
			}

			return _productGroupsProductCategoriesViewModel;
		}
	}

	private int? _productGroupId;

	public int? ProductGroupId
	{
		get => _productGroupId;
		set
		{
			_productGroupId = value;
			// Clearing first keeps at most one group condition on the product search; a null group
			// leaves products unfiltered by group.
			ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
			if (value.HasValue)
			{
				ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
			}

			NotifyPropertyChanged();
		}
	}

	private int? _productId;

	public int? ProductId
	{
		get => _productId;
		set
		{
			_productId = value;
			NotifyPropertyChanged();
		}
	}

	private int? _depositId;

	public int? DepositId
	{
		get => _depositId;
		set
		{
			_depositId = value;
			// Clearing the cache and then raising the change for DepositTypesComboItems makes
			// bindings read it again, which reloads the list and re-derives DepositTypeId for the
			// new deposit.
			_depositTypesComboItems = null;
			NotifyPropertyChanged();
			NotifyPropertyChanged(nameof(DepositTypesComboItems));
		}
	}

	private int? _depositTypeId;

	public int? DepositTypeId
	{
		get => _depositTypeId;
		set
		{
			_depositTypeId = value;
			NotifyPropertyChanged();
		}
	}

	private int? _partyTreatmentId;

	public int? PartyTreatmentId
	{
		get => _partyTreatmentId;
		set
		{
			_partyTreatmentId = value;
			NotifyPropertyChanged();
		}
	}

	/// <summary>
	/// By default the range runs from one month before today up to today.
	/// </summary>
	private DateTime? _startDate = DateTime.Today.AddMonths(-1);

	public DateTime? StartDate
	{
		get => _startDate;
		set
		{
			// A start date later than EndDate is stored as null instead of being rejected; for
			// example, with EndDate set, picking the following day as start leaves StartDate
			// empty.
			_startDate = value <= EndDate || EndDate == null ? value : null;
			NotifyPropertyChanged();
		}
	}

	private DateTime? _endDate = DateTime.Today;

	public DateTime? EndDate
	{
		get => _endDate;
		set
		{
			// Mirrors StartDate: an end date earlier than StartDate is stored as null.
			_endDate = value >= StartDate || StartDate == null ? value : null;
			NotifyPropertyChanged();
		}
	}

	private DateTime? _printDate = DateTime.Today;

	public DateTime? PrintDate
	{
		get => _printDate;
		set
		{
			_printDate = value;
			NotifyPropertyChanged();
		}
	}

	public DepositsMovementsRegisterReportViewModel(string dynareportName) : base(dynareportName)
	{
		_userProductGroups = AuthenticationHelper.GetUserProductGroups();
	}

	public override string GetCustomQuery(string query)
	{
		var sb = new StringBuilder();

		sb.AppendLine(query);

		// Outside F1 mode the @F1 default is forced to 0.
		if (!App.IsF1) { sb.Replace("@F1 = NULL", "@F1 = 0"); }

		// Each filter replaces only the exact text "@Name = NULL"; a null or zero id leaves the
		// default in place, so the query is not narrowed by it. For example, ProductId 42 turns
		// "@ProductId = NULL" into "@ProductId = 42".
		if (!ProductId.IsNullOrZero())
		{
			sb.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
		}
		if (!ProductGroupId.IsNullOrZero()) {
			sb.Replace("@ProductGroupId = NULL", "@ProductGroupId = " + ProductGroupId);
		}

		if (!DepositId.IsNullOrZero())
		{
			sb.Replace("@DepositId = NULL", "@DepositId = " + DepositId);
		}

		if (!DepositTypeId.IsNullOrZero())
		{
			sb.Replace("@DepositTypeId = NULL", "@DepositTypeId = " + DepositTypeId);
		}
		
		if (!PartyTreatmentId.IsNullOrZero())
		{
			sb.Replace("@PartyTreatmentId = NULL", "@PartyTreatmentId = " + PartyTreatmentId);
		}

		if (StartDate != null)
		{
			// The date is written as dd-MM-yyyy, which matches SQL Server CONVERT style 105, so
			// the server reads day and month in the right order regardless of its language
			// setting.
			sb.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" +
												(StartDate?.ToString("dd-MM-yyyy") ??
												 DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
		}

		if (EndDate != null)
		{
			sb.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" +
											  (EndDate?.ToString("dd-MM-yyyy") ??
											   DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
		}

		return sb.ToString();
	}

	public override bool CanExportCrystal()
	{
		// A missing template under the client's Crystal templates folder disables export whatever
		// the filters are.
		if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() +
									"\\DepositsMovementsRegisterReport\\DepositsMovementsRegisterReportCrystal.rpt"))
		{
			return false;
		}
		return ValidateFilter();
	}

	public override async void ExportCrystal()
	{
		// The viewer receives the filter values as they are at the moment of export.
		DepositsMovementsRegisterReportCrystalViewerViewModel viewerViewModel =
			new DepositsMovementsRegisterReportCrystalViewerViewModel(ProductId, ProductGroupId,
				DepositId, DepositTypeId, PartyTreatmentId, StartDate, EndDate, PrintDate);

		ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new CrystalViewerWindow(viewerViewModel)
		{
			SizeToContent = System.Windows.SizeToContent.Manual,
			WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
			WindowState = System.Windows.WindowState.Maximized
		}, "Crystals.DepositsMovementsRegisterReport.Description");
	}

	public override bool ValidateFilter()
	{
		// The validator is created on the first call and reused afterwards.
		if (Validator == null)
		{
			Validator = new DepositsMovementsRegisterReportValidator();
		}

		return base.Validate();
	}
}

public class DepositsMovementsRegisterReportValidator :
	AbstractValidator<BaseDynaReportViewModel>
{
	public DepositsMovementsRegisterReportValidator()
	{
		// The condition uses the group list loaded at construction; when that list has any
		// entries, ProductGroupId must be non-null for validation to pass.
		When(report => (report as DepositsMovementsRegisterReportViewModel)._userProductGroups.Any(), () =>
		{
			RuleFor(x => (x as DepositsMovementsRegisterReportViewModel).ProductGroupId).NotNull()
				.WithName(Resources.Entities_Product_Properties_ProductGroup_Label);
		});
	}
}
