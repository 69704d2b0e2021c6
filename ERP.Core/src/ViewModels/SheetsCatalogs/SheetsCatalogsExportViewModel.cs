/*
 * Sets up the export of sheets catalog rows, fed either by a paginator of entities or by a ready
 * sequence of export models. ModelBuilder wraps each entity in a SheetsCatalogRowExportModel.
 * LoadExportableFields replaces the field list with twelve fixed columns, each a label, a selector
 * on the export model and a number from 0 to 11. Both constructors load the user's field choices
 * once the base constructor has finished.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.SheetsCatalogs {
	public class SheetsCatalogsExportViewModel :
		DynaExportViewModel<SheetsCatalogRowExportModel, SheetsCatalogRow> {
		/// <summary>
		/// The call in the body runs only after the base constructor has run, so whatever the base
		/// sets up from the paginator or query is already in place.
		/// </summary>
		public SheetsCatalogsExportViewModel(Paginator<SheetsCatalogRow> paginator)
			: base(paginator) { LoadUserDynaExportableFields(); }
		public SheetsCatalogsExportViewModel(
			System.Collections.Generic.IEnumerable<SheetsCatalogRowExportModel> query)
			: base(query) { LoadUserDynaExportableFields(); }

		/// <summary>
		/// The entity defaults to null and is passed on unchanged, so calling this with no argument
		/// gives a model built from null.
		/// </summary>
		public override SheetsCatalogRowExportModel ModelBuilder(
			SheetsCatalogRow entity = null) {
			return new SheetsCatalogRowExportModel(entity);
		}

		public override void LoadExportableFields() {
			// The base runs first, but ExportableFields is then overwritten below, so only the
			// base's other effects remain.
			base.LoadExportableFields();

			// The selectors follow chains such as Entity.SheetsCatalog.Customer.Name1, so each row
			// needs its catalog, customer, price measure unit and quality loaded and non-null.
			var defaultFields =
				new ObservableCollection<DynaExportableField<SheetsCatalogRow,
					SheetsCatalogRowExportModel>> {
						// The first seven columns read through the wrapped entity. Width, length,
						// price, discount and net price read the export model's own properties
						// instead.
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.Entities_Default_Properties_Customer_Label,
							x => x.Entity.SheetsCatalog.Customer.Name1,
							0),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.Entities_Default_Properties_Description_Label,
							x => x.Entity.SheetsCatalog.Description,
							1),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_SalesCatalog_Properties_EffectiveDate_Label,
							x => x.Entity.SheetsCatalog.EffectiveDate,
							2),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_SalesCatalog_Properties_ExpirationDate_Label,
							x => x.Entity.SheetsCatalog.ExpirationDate,
							3),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_Product_Properties_MainMeasureUnit_Label,
							x => x.Entity.SheetsCatalog.PriceMeasureUnit.Code,
							4),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.Entities_Product_Properties_Quality_Label,
							x => x.Entity.Quality.Code,
							5),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.Entities_Default_Properties_Quantity_Label,
							x => x.Entity.Quantity,
							6),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_BomDetail_Properties_SheetWidth_Label,
							x => x.SheetWidth,
							7),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_BomDetail_Properties_SheetLength_Label,
							x => x.SheetLength,
							8),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_SheetsCatalogRow_Properties_Price_Label,
							x => x.Price,
							9),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_SheetsCatalogRow_Properties_Discount_Label,
							x => x.Discount,
							10),
						new DynaExportableField<SheetsCatalogRow, SheetsCatalogRowExportModel>(
							Properties.Resources.
							Entities_SheetsCatalogRow_Properties_NetPrice_Label,
							x => x.NetPrice,
							11),
					};

			// This assigns a new collection, so it replaces any fields already in the list rather
			// than adding to them.
			ExportableFields = defaultFields;
		}
	}
}
