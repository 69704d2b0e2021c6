/*
 * Drives the edit form for a single quote row that lives inside a quote's editable row list,
 * sharing that list's database context, row collection and parent quote. Search lists, combo
 * items, charges and the product group/category picker are built lazily on first access and are
 * filtered by the parent quote's customer. The estimate commands open viewer, modify or overwrite
 * windows by one of two routes chosen by CustomizedCode.IsBeta. The hub route saves the first
 * estimate item and copies its price into this row. The builder route lets Closing handlers
 * confirm, save estimates and push prices or new rows back into the sibling rows. SaveAsync and
 * Delete change no database directly; they refresh the parent list and null its
 * QuoteRowCollectionItemsViewModel.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.Estimates;
using ERP.Core.UserControls.QuoteRows;
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.DynaEstimates;
using ERP.Core.ViewModels.Estimates;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Estimates;
using EstimateHub = ERP.Core.UserControls.Estimates.EstimateHub;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels;

public class QuoteRowEditViewModel : BaseEditViewModel<QuoteRowModel, QuoteRow>
{
	#region Commands

	private DelegateCommand _showEstimateCommand;
	/// <summary>
	/// Created on first access; it can run only when the row has an EstimateId, the same rule used
	/// by the update and overwrite commands below.
	/// </summary>
	public DelegateCommand ShowEstimateCommand
	{
		get
		{
			return _showEstimateCommand ?? (_showEstimateCommand = new DelegateCommand(
				param => this.ShowEstimate(),
				param => CanShowEstimate()
			));
		}
	}

	private DelegateCommand _updateEstimateCommand;
	public DelegateCommand UpdateEstimateCommand
	{
		get
		{
			return _updateEstimateCommand ?? (_updateEstimateCommand = new DelegateCommand(
				param => this.UpdateEstimate(),
				param => CanUpdateEstimate()
			));
		}
	}

	private DelegateCommand _overwriteEstimateCommand;
	public DelegateCommand OverwriteEstimateCommand
	{
		get
		{
			return _overwriteEstimateCommand ?? (_overwriteEstimateCommand = new DelegateCommand(
				param => this.OverwriteEstimate(),
				param => CanOverwriteEstimate()
			));
		}
	}

	private DelegateCommand _openChargesCommand;
	/// <summary>
	/// Built without a can-execute predicate, unlike the other commands here.
	/// </summary>
	public DelegateCommand OpenChargesCommand
	{
		get
		{
			return _openChargesCommand ?? (_openChargesCommand = new DelegateCommand(
				param => this.OpenCharges()
			));
		}
	}

	private DelegateCommand _createSalesCatalogCommand;
	/// <summary>
	/// Its can-execute state is re-queried on every validation tick, so the button follows edits to
	/// product, quantity and price.
	/// </summary>
	public DelegateCommand CreateSalesCatalogCommand
	{
		get
		{
			return _createSalesCatalogCommand ?? (_createSalesCatalogCommand = new DelegateCommand(
				param => this.CreateSalesCatalog(),
				param => this.CanCreateSalesCatalog()
				));
		}
	}

	#endregion

	#region Properties

	private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
	/// <summary>
	/// On first access, a short-lived context finds the CustomersDestinations record for the row's
	/// DestinationId, and the list is preselected with its Id, or 0 when the row has none. First
	/// throws if no record matches. The added filter captures the parent list, so the parent
	/// quote's CustomerId is read each time the query runs rather than when the filter is added.
	/// </summary>
	public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
	{
		get
		{
			if (_customersDestinationsSearchListViewModel == null)
			{
				CustomerDestination destination = null;
				if (!Model.Entity.DestinationId.IsNullOrZero())
				{
					using (var dbContext = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
					{
						destination = dbContext.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId.Value).First();
					}
				}

				_customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(destination?.Id ?? 0, Window);

				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
				_customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == innerEditableListViewModel.FatherEntity.CustomerId);
			}

			return _customersDestinationsSearchListViewModel;
		}
	}

	private ProductsSearchListViewModel _productsSearchListViewModel;
	/// <summary>
	/// Filters products to those with a non-deleted reference to the parent quote's customer and to
	/// this view model's ProductGroupId. Both values are read when the query runs, so changing the
	/// group alters later searches without rebuilding the list.
	/// </summary>
	public ProductsSearchListViewModel ProductsSearchListViewModel
	{
		get
		{
			if (_productsSearchListViewModel == null)
			{
				_productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, this.Window);

				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
				_productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(x => x.CustomerId == innerEditableListViewModel.FatherEntity.CustomerId && !x.IsDeleted));
				_productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == this.ProductGroupId);
			}

			return _productsSearchListViewModel;
		}
		set
		{
			_productsSearchListViewModel = value;
		}
	}

	private Dictionary<int, string> _productGroupComboItems;
	/// <summary>
	/// Filled once from non-deleted product groups, keyed by Id and shown as "Code - Description";
	/// for example, code "A1" with description "Boxes" becomes "A1 - Boxes".
	/// </summary>
	public Dictionary<int, string> ProductGroupComboItems
	{
		get
		{
			if (_productGroupComboItems == null)
			{
				using (var ProductGroupModel = new ProductGroupModel())
				{
					_productGroupComboItems = ProductGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
				}
			}

			return _productGroupComboItems;
		}
	}

	private Dictionary<int, string> _closingCodeComboItems;
	/// <summary>
	/// Built the same way as the product group items, from non-deleted closing codes.
	/// </summary>
	public Dictionary<int, string> ClosingCodeComboItems
	{
		get
		{
			if (_closingCodeComboItems == null)
			{
				using (var ClosingCodeModel = new ClosingCodeModel())
				{
					_closingCodeComboItems = ClosingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
				}
			}

			return _closingCodeComboItems;
		}
	}

	private ChargesInnerEditableListViewModel _chargesInnerEditableListViewModel;
	/// <summary>
	/// Uses the parent quote as father, this row's Charges collection as the items, and the parent
	/// list's DbContext, so charge edits are tracked in the same context as the row.
	/// </summary>
	public ChargesInnerEditableListViewModel ChargesInnerEditableListViewModel
	{
		get
		{
			if (_chargesInnerEditableListViewModel == null)
				_chargesInnerEditableListViewModel = new ChargesInnerEditableListViewModel((this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel).FatherEntity, this.Model.Entity, Model.Entity.Charges, this.SourceInnerEditableListViewModel.DbContext, false);

			return _chargesInnerEditableListViewModel;
		}
	}

	private bool _showAllProducts;
	/// <summary>
	/// Read by the picker's product filter at query time: when true, the customer restriction is
	/// bypassed.
	/// </summary>
	public bool ShowAllProducts
	{
		get
		{
			return _showAllProducts;

		}
		set
		{
			_showAllProducts = value;
			NotifyPropertyChanged("ShowAllProducts");
		}
	}

	private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
	/// <summary>
	/// Once built, the picker reads and writes ProductGroupId and ProductId on this view model
	/// through the getter/setter delegates; the two null pairs leave its other selections unbound.
	/// </summary>
	public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
	{
		get
		{
			if (_productGroupsProductCategoriesViewModel == null)
			{
				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
				// The customer id is wrapped in commas so that Contains only matches it when
				// commas delimit it on both sides; for example, ",12," is found in ",3,12," but
				// not in ",112,".
				string customerId = "," + innerEditableListViewModel.FatherEntity.CustomerId.ToString() + ",";
				_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
					value => this.ProductGroupId = value,
					() => this.ProductGroupId,
					null,
					null,
					value => ProductId = value,
					() => ProductId.GetValueOrDefault()
				);

				// The field is already assigned, so this property access returns it instead of
				// building a second picker. The second filter hides products with BOM components
				// unless CanCreateQuote is set.
				this.ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => this.ShowAllProducts || x.CustomerIds.Contains(customerId));
				this.ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.HasBomComponents || x.CanCreateQuote);
			}

			return _productGroupsProductCategoriesViewModel;
		}
	}

	private int? _productGroupId;
	/// <summary>
	/// The setter also notifies the picker so its own ProductGroupId binding refreshes, and it
	/// builds the picker if it does not exist yet.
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
			this.ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
		}
	}

	public int? ProductId
	{
		get
		{
			return Model.Entity.ProductId;
		}
		set
		{
			Model.Entity.ProductId = value.GetValueOrDefault();

			if (!MathExtensions.IsNullOrZero(Model.Entity.ProductId))
			{
				Model.Entity.Description1 = Model.Product.Description1;
				Model.Entity.Description2 = Model.Product.Description2;
				Model.Entity.Description3 = Model.Product.Description3;
				this.ProductGroupId = Model.Product.ProductGroupId;
				this.ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
				NotifyPropertyChanged("ProductGroupId");
			}
			else
			{
				Model.Entity.Description1 = null;
				Model.Entity.Description2 = null;
				Model.Entity.Description3 = null;
			}

			Model.NotifyPropertyChanged("Product");
			Model.NotifyPropertyChanged("ParsedPriceDecimalsNumber");

			NotifyPropertyChanged("ProductId");
		}
	}

	#endregion

	#region Constructors

	public QuoteRowEditViewModel(BaseInnerEditableListViewModel<QuoteRowModel, QuoteRow> innerEditableListViewModel, QuoteRowModel model) : base(innerEditableListViewModel, model)
	{
		// WindowActions is set before InitializeViewModel runs.
		this.WindowActions = new QuoteRowEditWindowActions();

		this.InitializeViewModel();
	}

	#endregion

	#region Events

	public override Task OnValidationTickElapsed()
	{
		// Refreshes the sales-catalog command here because its rule depends on values that the
		// user edits continuously.
		this.CreateSalesCatalogCommand.RaiseCanExecuteChanged();
		return base.OnValidationTickElapsed();
	}

	/// <summary>
	/// Writes nothing to the database. It refreshes the parent list's ModelsList and nulls
	/// QuoteRowCollectionItemsViewModel so it is rebuilt, then reports success.
	/// </summary>
	public override async Task<bool> SaveAsync()
	{
		SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
		var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
		innerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;

		return true;
	}

	/// <summary>
	/// Removes the row from the parent collection. A persisted row is marked for deletion in the
	/// shared context. A new row is detached instead, so the context will not try to insert it or
	/// delete something that was never stored.
	/// </summary>
	public override void Delete()
	{
		this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

		if (!this.Model.Entity.IsNew)
		{
			this.SourceInnerEditableListViewModel.DbContext.Set<QuoteRow>().Remove(this.Model.Entity);
		}
		else
		{
			this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State = EntityState.Detached;
		}

		SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
		var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
		innerEditableListViewModel.QuoteRowCollectionItemsViewModel = null;
	}

	private bool CanShowEstimate()
	{
		return Model.Entity.EstimateId.HasValue;
	}
	/// <summary>
	/// Outside the IsBeta route, other rows with an estimate for the same product are offered as
	/// well. For example, rows A (product 7, estimate 10), B (product 7, estimate 11) and C
	/// (product 8, estimate 12): showing A finds [11] and asks whether to open both estimates.
	/// </summary>
	private async Task ShowEstimate()
	{
		if (CustomizedCode.IsBeta)
		{
			EstimatesViewListViewModel.OpenEstimate(Model.Entity.EstimateId.Value, EstimateEditMode.View);
			return;
		}

		var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
		var quoteRowCollectionItemsViewModel = innerEditableListViewModel.QuoteRowCollectionItemsViewModel;

		var estimateIds = quoteRowCollectionItemsViewModel.Where(x => (x.Model.Entity.Id != this.Model.Entity.Id) && (x.Model.Entity.EstimateId.HasValue && x.Model.Entity.ProductId == this.Model.Entity.ProductId)).Select(x => x.Model.Entity.EstimateId.Value).ToList();

		ViewWindow estimatesWindow = null;
		if (estimateIds.Any())
		{
			var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };
			var metroWindow = await DialogManager.ShowMessageAsync(Window, Core.Properties.Resources.QuoteRows_ManageAllEstimatesInQuote_Text, "", MessageDialogStyle.AffirmativeAndNegative, settings);

			if (metroWindow == MessageDialogResult.Affirmative)
				estimatesWindow = new ViewWindow(new EstimateView(Model.Entity.EstimateId.Value, estimateIds));
			else
				estimatesWindow = new ViewWindow(new EstimateView(Model.Entity.EstimateId.Value));
		}
		else
		{
			estimatesWindow = new ViewWindow(new EstimateView(Model.Entity.EstimateId.Value));
		}

		// Opened maximized with no max/restore button; manual sizing keeps the content from
		// resizing the maximized window.
		estimatesWindow.ShowMaxRestoreButton = false;
		estimatesWindow.WindowState = System.Windows.WindowState.Maximized;
		estimatesWindow.SizeToContent = System.Windows.SizeToContent.Manual;
		WindowsManager.OpenWindowDialog(estimatesWindow, Window, Core.Properties.Resources.Estimates_EstimateView_Title_Label);
	}

	private bool CanUpdateEstimate()
	{
		return Model.Entity.EstimateId.HasValue;
	}
	/// <summary>
	/// The IsBeta route opens the hub in MODIFY mode. Its callback validates only the first
	/// estimate item and saves it with its own short-lived context. For IsPapelera it takes
	/// PricePerUnit. Otherwise it takes AlternativePricePerUnit (0 when null) when the quote's
	/// currency equals the estimate's alternative currency, and PricePerUnit when it does not.
	/// </summary>
	private async Task UpdateEstimate()
	{
		if (CustomizedCode.IsBeta)
		{
			var estimateWindow = new Child(new EstimateHub(Model.Entity.EstimateId.Value, EstimateEditMode.MODIFY)) { SizeToContent = System.Windows.SizeToContent.Manual, WindowState = System.Windows.WindowState.Maximized };
			WindowsManager.OpenWindow(estimateWindow, Core.Properties.Resources.Estimates_EstimateView_Title_Label, () =>
			{
				var estimateHubViewModel = estimateWindow.DataContext as EstimateHubViewModel;
				if (estimateHubViewModel != null && estimateHubViewModel.EstimateHub.EstimateItems.Any())
				{
					var estimateResult = estimateHubViewModel.EstimateHub.EstimateItems.First();
					if (EstimateManagementHelper.Validate(estimateResult, estimateHubViewModel.EstimateHub))
					{
						using (var dbContext = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
						{
							EstimateManagementHelper.Save(dbContext, estimateResult);
						}

						if (CustomizedCode.IsPapelera())
						{
							Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.PricePerUnit;
						}
						else
						{
							var quote = (this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel)?.FatherEntity;
							if (quote != null && quote.CurrencyId == estimateResult.Params.AlternativeCurrencyId)
							{
								Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.AlternativePricePerUnit.GetValueOrDefault();
							}
							else
							{
								Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.PricePerUnit;
							}
						}
					}
				}
			});
		}
		else
		{
			// The other route offers the sibling estimates as in ShowEstimate, opens the editor as
			// a dialog in quote-management mode, and leaves the price write-back to onClosing.
			var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
			var quoteRowCollectionItemsViewModel = innerEditableListViewModel.QuoteRowCollectionItemsViewModel;

			var estimateIds = quoteRowCollectionItemsViewModel.Where(x => (x.Model.Entity.Id != this.Model.Entity.Id) && (x.Model.Entity.EstimateId.HasValue && x.Model.Entity.ProductId == this.Model.Entity.ProductId)).Select(x => x.Model.Entity.EstimateId.Value).ToList();

			Child estimatesWindow = null;
			if (estimateIds.Any())
			{
				var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };
				var metroWindow = await DialogManager.ShowMessageAsync(Window, Core.Properties.Resources.QuoteRows_ManageAllEstimatesInQuote_Text, "", MessageDialogStyle.AffirmativeAndNegative, settings);

				if (metroWindow == MessageDialogResult.Affirmative)
					estimatesWindow = new Child(new EstimateEdit(Model.Entity.EstimateId.Value, estimateIds));
				else
					estimatesWindow = new Child(new EstimateEdit(Model.Entity.EstimateId.Value));
			}
			else
			{
				estimatesWindow = new Child(new EstimateEdit(Model.Entity.EstimateId.Value));
			}

			(estimatesWindow.DataContext as EstimatesBuilderViewModel).IsQuoteManagement = true;
			estimatesWindow.WindowState = System.Windows.WindowState.Maximized;
			estimatesWindow.SizeToContent = System.Windows.SizeToContent.Manual;
			WindowsManager.OpenWindowDialog(estimatesWindow, Window, Core.Properties.Resources.Estimates_EstimateView_Title_Label, () => { }, onClosing);
		}
	}

	/// <summary>
	/// The close goes ahead without a prompt only when the builder holds exactly one estimate whose
	/// price equals this row's price. Otherwise the close is cancelled before the first await,
	/// since the event arguments are read when this async void handler first yields. If the user
	/// answers yes, the builder's context is saved, then each row with this product takes the price
	/// of the first estimate with an equal quantity, and the row list's context is saved. For
	/// example, estimates for 1000 and 5000 update rows with quantity 1000 and 5000, but not a row
	/// with quantity 2000.
	/// </summary>
	public async void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		var window = sender as Child;
		var estimatesBuilderViewModel = window.DataContext as EstimatesBuilderViewModel;
		if (!(estimatesBuilderViewModel.EstimateCollectionItemViewModels.Count == 1 && estimatesBuilderViewModel.Model.GetPrice(estimatesBuilderViewModel.DbContext) == this.Model.Entity.Price))
		{
			e.Cancel = true;
			var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };
			var metroWindow = await DialogManager.ShowMessageAsync(window, $"{App.Resources.GetByKey("Entities.Orders.UpdatePrice.Label")}?", "", MessageDialogStyle.AffirmativeAndNegative, settings);
			if (metroWindow == MessageDialogResult.Affirmative)
			{
				estimatesBuilderViewModel.DbContext.SaveChanges();

				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;

				var quoteRowCollectionItemViewModels = innerEditableListViewModel.QuoteRowCollectionItemsViewModel;
				foreach (var quoteRowCollectionItemViewModel in quoteRowCollectionItemViewModels.Where(x => x.Model.Entity.ProductId == this.Model.Entity.ProductId))
				{
					var estimateCollectionItemViewModel = estimatesBuilderViewModel.EstimateCollectionItemViewModels.FirstOrDefault(x => x.Model.Entity.Quantity == quoteRowCollectionItemViewModel.Model.Entity.Quantity);
					if (estimateCollectionItemViewModel != null)
						quoteRowCollectionItemViewModel.Model.Entity.Price = estimateCollectionItemViewModel.Model.GetPrice(estimatesBuilderViewModel.DbContext);
				}

				this.SourceInnerEditableListViewModel.DbContext.SaveChanges();
			}

			// The handler is detached before Close so the renewed Closing event is not cancelled
			// again; the window closes after either answer.
			window.Closing -= onClosing;
			window.Close();
		}
	}

	private bool CanOverwriteEstimate()
	{
		return Model.Entity.EstimateId.HasValue;
	}
	/// <summary>
	/// The IsBeta route matches UpdateEstimate but uses OVERWRITE mode. The other route reads the
	/// BomId of the row's estimate from this view model's DbContext (First throws if the estimate
	/// is missing). It then opens an estimates builder for the row's quantity, adding the
	/// quantities of same-product sibling rows that have estimates if the user agrees.
	/// </summary>
	private async Task OverwriteEstimate()
	{
		if (CustomizedCode.IsBeta)
		{
			var estimateWindow = new Child(new EstimateHub(Model.Entity.EstimateId.Value, EstimateEditMode.OVERWRITE)) { SizeToContent = System.Windows.SizeToContent.Manual, WindowState = System.Windows.WindowState.Maximized };
			WindowsManager.OpenWindow(estimateWindow, Core.Properties.Resources.Estimates_EstimateView_Title_Label, () =>
			{
				var estimateHubViewModel = estimateWindow.DataContext as EstimateHubViewModel;
				if (estimateHubViewModel != null && estimateHubViewModel.EstimateHub.EstimateItems.Any())
				{
					var estimateResult = estimateHubViewModel.EstimateHub.EstimateItems.First();
					if (EstimateManagementHelper.Validate(estimateResult, estimateHubViewModel.EstimateHub))
					{
						using (var dbContext = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
						{
							EstimateManagementHelper.Save(dbContext, estimateResult);
						}

						if (CustomizedCode.IsPapelera())
						{
							Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.PricePerUnit;
						}
						else
						{
							var quote = (this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel)?.FatherEntity;
							if (quote != null && quote.CurrencyId == estimateResult.Params.AlternativeCurrencyId)
							{
								Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.AlternativePricePerUnit.GetValueOrDefault();
							}
							else
							{
								Model.Entity.Price = estimateResult.GrossAmountEstimateDetail.PricePerUnit;
							}
						}
					}
				}
			});
		}
		else
		{
			var bomId = DbContext.Estimates.Where(x => x.Id == this.Model.Entity.EstimateId).Select(x => x.BomId).First();
			EstimatesBuilderWindow estimatesWindow;
			using (var bomModel = new BomModel(bomId, DbContext, BomModel.DefaultIncludes))
			{
				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;
				var quoteRowCollectionItemsViewModel = innerEditableListViewModel.QuoteRowCollectionItemsViewModel;

				var quantities = quoteRowCollectionItemsViewModel.Where(x => (x.Model.Entity.Id != this.Model.Entity.Id) && (x.Model.Entity.EstimateId.HasValue && x.Model.Entity.ProductId == this.Model.Entity.ProductId)).Select(x => x.Model.Entity.Quantity).ToList();

				if (quantities.Any())
				{
					var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };
					var metroWindow = await DialogManager.ShowMessageAsync(Window, Core.Properties.Resources.QuoteRows_ManageAllEstimatesInQuote_Text, "", MessageDialogStyle.AffirmativeAndNegative, settings);

					if (metroWindow == MessageDialogResult.Affirmative)
						estimatesWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel, null, this.Model.Entity.Quantity, quantities));
					else
						estimatesWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel, null, this.Model.Entity.Quantity));
				}
				else
				{
					estimatesWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel, null, this.Model.Entity.Quantity));
				}

				(estimatesWindow.DataContext as EstimatesBuilderViewModel).DestinationId = this.Model.Entity.DestinationId;
				(estimatesWindow.DataContext as EstimatesBuilderViewModel).IsQuoteManagement = true;

				estimatesWindow.WindowState = System.Windows.WindowState.Maximized;
				estimatesWindow.SizeToContent = System.Windows.SizeToContent.Manual;

				WindowsManager.OpenWindow(estimatesWindow, Core.Properties.Resources.Entities_Estimate_Properties_Title_Label + " " + bomModel.Entity.Code, OnEstimatesWindowClosing);
			}
		}
	}

	/// <summary>
	/// Returns and lets the close proceed when there is no builder view model, or when there are
	/// estimates and _checkIsNewAndSave returns false. Nothing else happens when no estimate has a
	/// quantity above zero.
	/// </summary>
	private async void OnEstimatesWindowClosing(object window, System.ComponentModel.CancelEventArgs e)
	{
		var estimatesWindow = window as EstimatesBuilderWindow;
		var estimatesBuilderViewModel = estimatesWindow.DataContext as EstimatesBuilderViewModel;

		if (estimatesBuilderViewModel == null || (estimatesBuilderViewModel.EstimateCollectionItemViewModels.Any() && !estimatesBuilderViewModel._checkIsNewAndSave())) return;

		if (estimatesBuilderViewModel.EstimateCollectionItemViewModels.Any(x => x.Quantity > decimal.Zero))
		{
			// Cancelled before any await so the window stays open during the dialogs. Each
			// estimate is validated, and all error messages are joined with new lines.
			e.Cancel = true;
			var errors = string.Empty;
			var hasErrors = false;
			foreach (var estimate in estimatesBuilderViewModel.EstimateCollectionItemViewModels.Select(x => x.Model))
			{
				estimate.Validate();
				if (estimate.HasErrors)
				{
					hasErrors = true;

					foreach (var validationError in estimate.Errors)
					{
						if (!string.IsNullOrEmpty(errors))
						{
							errors += Environment.NewLine;
						}
						errors += validationError.ErrorMessage;
					}
				}
			}

			var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text") };

			if (hasErrors)
			{
				var metroWindowErrors = await DialogManager.ShowMessageAsync(estimatesWindow, App.Resources.GetByKey("Quotes.InvalidElementsMessage.Label"), errors, MessageDialogStyle.AffirmativeAndNegative, settings);
				// Any answer other than yes keeps the window open with the estimates unsaved.
				if (metroWindowErrors != MessageDialogResult.Affirmative)
				{
					e.Cancel = true;
					return;
				}
			}

			// The prompt shows the count of estimates without errors, and only those are saved and
			// converted. Each one is marked as manually saved and stamped with the session user,
			// or 0 when there is no session.
			var metroWindow = await DialogManager.ShowMessageAsync(estimatesWindow, string.Format(App.Resources.GetByKey("Quotes.ConfirmAddRowsMessage.Label"), estimatesBuilderViewModel.EstimateCollectionItemViewModels.Select(x => x.Model).Where(x => !x.HasErrors).Count()), errors, MessageDialogStyle.AffirmativeAndNegative, settings);
			if (metroWindow == MessageDialogResult.Affirmative)
			{
				foreach (var estimate in estimatesBuilderViewModel.EstimateCollectionItemViewModels.Select(x => x.Model).Where(x => !x.HasErrors).ToList())
				{
					estimate.Entity.IsManuallySaved = true;
					estimate.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
					estimate.Save(estimatesBuilderViewModel.DbContext);
				}

				var innerEditableListViewModel = this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel;

				var quoteRowCollectionItemViewModels = innerEditableListViewModel.QuoteRowCollectionItemsViewModel;
				var quote = QuoteModel.EstimateToQuote(estimatesBuilderViewModel.EstimateCollectionItemViewModels.Select(x => x.Model).Where(x => !x.HasErrors).ToList());

				// A converted row updates the first existing row with the same quantity and
				// product. Otherwise it is appended with the next row number: non-deleted rows
				// numbered 1, 2 and 5 give 6, and an empty list gives 1.
				foreach (var quoteRow in quote.Entity.QuoteRows)
				{
					var quoteRowCollectionItemViewModel = quoteRowCollectionItemViewModels.Where(x => x.Model.Entity.Quantity == quoteRow.Quantity && x.Model.Entity.ProductId == quoteRow.ProductId).FirstOrDefault();
					if (quoteRowCollectionItemViewModel != null)
					{
						quoteRowCollectionItemViewModel.Model.Entity.EstimateId = quoteRow.EstimateId;
						quoteRowCollectionItemViewModel.Model.Entity.DestinationId = quoteRow.DestinationId;
						quoteRowCollectionItemViewModel.Model.Entity.Quantity = quoteRow.Quantity;
						quoteRowCollectionItemViewModel.Model.Entity.Price = quoteRow.Price;
					}
					else
					{
						quoteRow.RowNumber = (SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1);
						SourceInnerEditableListViewModel.FatherCollection.Add(quoteRow);
					}
				}

				// Refreshes the parent list after the collection changed; the handler is then
				// detached so Close is not intercepted again.
				await this.SaveAsync();

				estimatesWindow.Closing -= OnEstimatesWindowClosing;
				estimatesWindow.Close();
			}
			else
			{
				// Declining closes the window without saving or changing any row.
				estimatesWindow.Closing -= OnEstimatesWindowClosing;
				estimatesWindow.Close();
			}
		}
	}

	private void OpenCharges()
	{
		// The charges control binds to this view model itself, so it reaches
		// ChargesInnerEditableListViewModel, which is given the new window as its owner for
		// dialogs.
		var chargesWindow = new Child(new UserControls.QuoteRows.Charges() { DataContext = this });
		this.ChargesInnerEditableListViewModel.Window = chargesWindow;

		chargesWindow.ShowMaxRestoreButton = false;
		chargesWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
		chargesWindow.WindowState = System.Windows.WindowState.Normal;
		WindowsManager.OpenWindowDialogNoDispose(chargesWindow, Core.Properties.Resources.Views_MainWindow_Menu_Items_Charges_Text);
	}

	/// <summary>
	/// True only for a quote-row list with nonzero product, quantity and price; for example, a
	/// price of 0 keeps the command disabled.
	/// </summary>
	private bool CanCreateSalesCatalog()
	{
		if (this.SourceInnerEditableListViewModel is QuoteRowsInnerEditableListViewModel)
		{
			if (!MathExtensions.IsNullOrZero(ProductId) && !MathExtensions.IsNullOrZero(Model.Entity.Quantity) && !MathExtensions.IsNullOrZero(Model.Entity.Price))
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Uses the parent quote's customer (0 when unset), the default currency and today's date, and
	/// passes the row entity along with its product, quantity and price.
	/// </summary>
	private void CreateSalesCatalog()
	{
		var quote = (this.SourceInnerEditableListViewModel as QuoteRowsInnerEditableListViewModel)?.FatherEntity;
		var customerId = quote.CustomerId.GetValueOrDefault();
		var currency = CurrencyModel.GetDefaultCurrency();
		SalesCatalogRowModel.CreateOrUpdateSalesCatalogRow(customerId, currency.Id, Window, this.ProductId.GetValueOrDefault(), this.Model.Entity.Quantity, this.Model.Entity.Price, DateTime.Today, this.Model.Entity);
	}

	#endregion

	#region Notes

	private NotesViewModel<QuoteRow, QuoteRowModel> _notesViewModelDataContext;
	/// <summary>
	/// Built on the parent list's NoteUsages and Notes sets; the callback keeps NotesCount in step
	/// with the notes shown.
	/// </summary>
	public override NotesViewModel<QuoteRow, QuoteRowModel> NotesViewModelDataContext
	{
		get
		{
			if (_notesViewModelDataContext == null)
			{
				_notesViewModelDataContext = new NotesViewModel<QuoteRow, QuoteRowModel>(this.SourceInnerEditableListViewModel.DbContext.NoteUsages, this.SourceInnerEditableListViewModel.DbContext.Notes, Model, false,
				count =>
				{
					NotesCount = count;
				});
			}

			return _notesViewModelDataContext;
		}
	}

	#endregion

	#region IDisposable Support

	private bool disposedValue = false;

	/// <summary>
	/// Base disposal runs first, and the flag makes the rest happen once. Each child is reached
	/// through its property, so one that was never built is created here and then disposed; the
	/// fields are nulled afterwards.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

		if (!disposedValue)
		{
			if (disposing)
			{
				ProductsSearchListViewModel.Dispose();
				_productsSearchListViewModel = null;

				CustomersDestinationsSearchListViewModel.Dispose();
				_customersDestinationsSearchListViewModel = null;

				ChargesInnerEditableListViewModel.Dispose();
				_chargesInnerEditableListViewModel = null;

				ProductGroupsProductCategoriesViewModel.Dispose();
				_productGroupsProductCategoriesViewModel = null;
			}

			disposedValue = true;
		}
	}

	#endregion
}
