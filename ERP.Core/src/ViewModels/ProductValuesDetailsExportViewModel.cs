/*
 * Sets up a detailed export of product values in which the user picks the columns.
 * LoadExportableFields builds nineteen columns, each pairing a localized header from
 * App.Resources, a property selector on ProductValueExportModel and a position from 0 to 18. The
 * columns cover product identity, the movement's date, type and document number, load figures,
 * discounts, expenses, unload figures, stock and cost. Rows come either as ready-made models or
 * from a Paginator of ProductValueExport entities. ModelBuilder turns a single entity into the
 * model type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Models.Export;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using MiniExcelLibs;
using MiniExcelLibs.OpenXml;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// The first generic argument is the row model and the second is the entity it is built from;
	/// ModelBuilder links the two.
	/// </summary>
	public class ProductValuesDetailsExportViewModel : DynaExportViewModel<ProductValueExportModel, ProductValueExport>
	{
		// ─────────────────────────────────────────────────────────────────────────
		// Constructors
		// ─────────────────────────────────────────────────────────────────────────

		public ProductValuesDetailsExportViewModel(IEnumerable<ProductValueExportModel> elements) :
			base(elements, false)
		{
			// Both constructors make this same call after base construction, so a list of models
			// and a paginator share one column setup step.
			LoadUserDynaExportableFields();
		}

		/// <summary>
		/// This overload takes raw ProductValueExport entities instead of models; ModelBuilder
		/// below wraps such an entity in a ProductValueExportModel.
		/// </summary>
		public ProductValuesDetailsExportViewModel(Paginator<ProductValueExport> paginator) :
			base(paginator, false)
		{
			LoadUserDynaExportableFields();
		}

		// ─────────────────────────────────────────────────────────────────────────
		// ViewModel bases
		// ─────────────────────────────────────────────────────────────────────────

		public override ProductValueExportModel ModelBuilder(ProductValueExport entity = null)
		{
			// With the default argument, a call with no entity passes null straight into the model
			// constructor, and what that produces depends on ProductValueExportModel.
			return new ProductValueExportModel(entity);
		}

		/// <summary>
		/// Since this is a DynaExport, the user can select which columns he wants in the Excel file
		/// </summary>
		public override void LoadExportableFields()
		{
			// The base call runs first, but ExportableFields is reassigned at the end of this
			// method, so the list below is what this view model ends up exposing.
			base.LoadExportableFields();

			// The third argument runs 0 to 18 with no gaps and follows the order of the entries. A
			// new column should take index 19, or the columns after its slot should be renumbered.
			// Several headers reuse resource keys from other entities, such as sales order rows,
			// production order rows and the estimate structure detail, so renaming those keys
			// changes these headers too.
			var exportableFields = new ObservableCollection<DynaExportableField<ProductValueExport, ProductValueExportModel>>
			{
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductFamily, 0),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), x => x.ProductCode, 1),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.ProductDescription1, 2),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"), x => x.Date, 3),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"), x => x.MovementType, 4),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 5),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("ComboBoxes.TransactionTypeIsFiscal.Items.Load"), x => x.LoadQuantity, 6),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.UnitLoadValue.Label"), x => x.LoadUnitValue, 7),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransactionRowsReport.Properties.LoadValues.Label"), x => x.LoadAmount, 8),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.RowDiscounts.Label"), x => x.RowDiscounts, 9),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.Discounts.Label"), x => x.Discounts, 10),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpenseField.Label"), x => x.UnitExpenses, 11),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpense.Label"), x => x.Expenses, 12),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TotalAmountValue.Label"), x => x.TotalLoadAmount, 13),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("ComboBoxes.TransactionTypeIsFiscal.Items.UnLoad"), x => x.UnloadQuantity, 14),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductTransactionRowsReport.Properties.UnloadValues.Label"), x => x.UnloadAmount, 15),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OnStockQuantity.Label"), x => x.Stock, 16),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OnStockValue.Label"), x => x.StockValue, 17),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.EstimateStructureDetail.Properties.CostId.Label"), x => x.Cost, 18)
			};

			// The property gets a new collection rather than having entries added to an existing
			// one, so anything bound to the old instance keeps only the old list.
			ExportableFields = exportableFields;
		}
	}
}
