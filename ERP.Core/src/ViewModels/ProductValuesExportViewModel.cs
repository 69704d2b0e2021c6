/*
 * Sets up a summary export of product values with nine user-selectable columns. The columns are
 * product family, code and description, followed by the Recap stock, stock value and cost per unit
 * and then their Final counterparts. It uses the same model and entity types, constructors and
 * ModelBuilder as ProductValuesDetailsExportViewModel. Only the column list differs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Models.Export;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using MiniExcelLibs;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Its generic arguments match those of the detailed export, so both views read from the same
	/// ProductValueExportModel properties and differ only in which properties they select.
	/// </summary>
	public class ProductValuesExportViewModel : DynaExportViewModel<ProductValueExportModel, ProductValueExport>
	{
		// ─────────────────────────────────────────────────────────────────────────
		// Constructors
		// ─────────────────────────────────────────────────────────────────────────

		public ProductValuesExportViewModel(IEnumerable<ProductValueExportModel> elements) :
			base(elements, false)
		{
			LoadUserDynaExportableFields();
		}

		public ProductValuesExportViewModel(Paginator<ProductValueExport> paginator) :
			base(paginator, false)
		{
			// This is the same call as in the other constructor, so the paginator path gets the
			// same column setup as a list of models.
			LoadUserDynaExportableFields();
		}

		// ─────────────────────────────────────────────────────────────────────────
		// ViewModel bases
		// ─────────────────────────────────────────────────────────────────────────

		public override ProductValueExportModel ModelBuilder(ProductValueExport entity = null)
		{
			// This builds the same model as the detailed export; a null entity is passed through
			// unchanged.
			return new ProductValueExportModel(entity);
		}

		/// <summary>
		/// Since this is a DynaExport, the user can select which columns he wants in the Excel file
		/// </summary>
		public override void LoadExportableFields()
		{
			// Anything the base call assigns to ExportableFields is replaced by the nine-entry
			// list below.
			base.LoadExportableFields();

			// Indexes 0 to 2 match the first three columns of the detailed export. Indexes 3 to 8
			// use the Recap properties instead, so a new column should continue at 9.
			var exportableFields = new ObservableCollection<DynaExportableField<ProductValueExport, ProductValueExportModel>>
			{
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductFamily, 0),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), x => x.ProductCode, 1),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), x => x.ProductDescription1, 2),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label"), x => x.RecapStock, 3),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.StockValue.Label"), x => x.RecapStockValue, 4),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.Cost.Label"), x => x.RecapCostPerUnit, 5),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.FinalStock.Label"), x => x.RecapFinalStock, 6),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.FinalStockValue.Label"), x => x.RecapFinalStockValue, 7),
				new DynaExportableField<ProductValueExport, ProductValueExportModel>(App.Resources.GetByKey("Entities.ProductValues.Properties.FinalCost.Label"), x => x.RecapFinalCostPerUnit, 8)
			};

			// The collection is swapped as a whole, so bindings to the previous instance do not
			// see these entries.
			ExportableFields = exportableFields;
		}
	}
}
