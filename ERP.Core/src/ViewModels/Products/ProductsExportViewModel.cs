/*
 * Exports products. The constructor builds the default column list itself, assigns it to
 * ExportableFields, and only then loads the user's saved field choices. ModelBuilder wraps each
 * exported entity in a ProductModel. Most selectors read the entity or its related entities. A few
 * read values computed on ProductModel, or the tool data under ToolModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using CoreResources = ERP.Core.Properties.Resources;
namespace ERP.Core.ViewModels.Products
{
	public class ProductsExportViewModel : DynaExportViewModel<ProductModel, Database.Product>
	{
		public ProductsExportViewModel(Paginator<Database.Product> paginator) : base(paginator, false)
		{
			// The defaults are listed in the order below. They must be assigned before
			// LoadUserDynaExportableFields runs, so that call works with this list already in
			// place.
			var defaultExportableFields = new ObservableCollection<DynaExportableField<Database.Product, ProductModel>>();

			// The first four columns describe the product's group and category. Each label joins a
			// generic label and an entity label with a space, for example the Code label, then "
			// ", then the ProductGroup label.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Code_Label + " " + CoreResources.Entities_Product_Properties_ProductGroup_Label, x => x.Entity.ProductGroup.Code));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Description_Label + " " + CoreResources.Entities_Product_Properties_ProductGroup_Label, x => x.Entity.ProductGroup.Description));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Code_Label + " " + CoreResources.Entities_Product_Properties_ProductCategory_Label, x => x.Entity.ProductCategory.Code));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Description_Label + " " + CoreResources.Entities_Product_Properties_ProductCategory_Label, x => x.Entity.ProductCategory.Description));
			// From here the columns read the product's own fields. The generic Description label
			// maps to Description1, while Description2 and Description3 have their own labels.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Code_Label, x => x.Entity.Code));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_ExternalCode_Label, x => x.Entity.ExternalCode));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3));
			// The generic Dimension label maps to Dimension1. Dimensions 2 and 3 use numbered
			// labels.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3));
			// Measure units, VAT, CONAI codification and status are exported as the Description of
			// the related entity, reached through navigation properties.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Product_Properties_MainMeasureUnit_Label, x => x.Entity.MainMeasureUnit.Description));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Product_Properties_AlternativeMeasureUnit_Label, x => x.Entity.AlternativeMeasureUnit.Description));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.Entity.Vat.Description));
			// This column's label comes from the main-window menu entry, not from an entity
			// property label.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Views_MainWindow_Menu_Items_CONAICodifications_Text, x => x.Entity.ConaiCodification.Description));
			// ConaiWeight is read straight from the product, but it borrows its label from the BOM
			// detail resources.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_BomDetail_Properties_ConaiWeight_Label, x => x.Entity.ConaiWeight));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Products_Properties_ProductStatus_Label, x => x.Entity.ProductStatus.Description));
			// These two columns come from ProductModel members rather than the entity: a combined
			// tool/stereo system status and a deposit location code.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.SystemStatus_SystemStatusCombo_Title_Label, x => x.ToolOrStereoSystemStatus));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Product_Properties_LocationCode_Label, x => x.DepositLocationCode));

			// Tool columns go through ToolModel.Entity. The labels map SheetNetSize1 and
			// SheetGrossSize1 to width, and SheetNetSize2 and SheetGrossSize2 to length.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Tools_Properties_SheetNetWidth_Label, x => x.ToolModel.Entity.SheetNetSize1));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Tools_Properties_SheetNetLength_Label, x => x.ToolModel.Entity.SheetNetSize2));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Tools_Properties_SheetGrossWidth_Label, x => x.ToolModel.Entity.SheetGrossSize1));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Tools_Properties_SheetGrossLength_Label, x => x.ToolModel.Entity.SheetGrossSize2));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.Entities_Tools_Properties_Output_Label, x => x.ToolModel.Entity.Output));
			// The box internal height, length and width columns reuse the labels of the FEFCO box
			// expression combo box items.
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalHeight, x => x.ToolModel.Entity.BoxInternalHeight));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalLength, x => x.ToolModel.Entity.BoxInternalLength));
			defaultExportableFields.Add(new DynaExportableField<Database.Product, ProductModel>(CoreResources.ComboBoxes_FefcoBoxExpressionsProperties_Items_BoxInternalWidth, x => x.ToolModel.Entity.BoxInternalWidth));

			ExportableFields = defaultExportableFields;
			// Runs after the defaults are assigned, so the user's saved choices are loaded against
			// this default list.
			LoadUserDynaExportableFields();
		}

		/// <summary>
		/// entity defaults to null, and is passed unchanged to the ProductModel constructor.
		/// </summary>
		public override ProductModel ModelBuilder(Database.Product entity = null)
		{
			return new ProductModel(entity);
		}
	}
}
