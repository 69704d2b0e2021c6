/*
 * Exports product categories with three default columns: code, external code and description. The
 * constructor loads the user's saved field choices. LoadExportableFields runs the base logic and
 * then replaces ExportableFields with these defaults. ModelBuilder wraps each exported entity in a
 * ProductCategoryModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using CoreResources = ERP.Core.Properties.Resources;
namespace ERP.Core.ViewModels.ProductCategories
{
	public class ProductCategoriesExportViewModel : DynaExportViewModel<ProductCategoryModel, Database.ProductCategory>
	{
		public ProductCategoriesExportViewModel(Paginator<Database.ProductCategory> paginator) : base(paginator, false)
		{
			LoadUserDynaExportableFields();
		}

		public override ProductCategoryModel ModelBuilder(Database.ProductCategory entity = null)
		{
			return new ProductCategoryModel(entity);
		}

		public override void LoadExportableFields()
		{
			// The base runs first, but ExportableFields is reassigned at the end of this method.
			// Whatever the base stored in that property is therefore replaced by the three fields
			// below.
			base.LoadExportableFields();

			var defaultExportableFields = new ObservableCollection<DynaExportableField<Database.ProductCategory, ProductCategoryModel>>();

			// Each field pairs a localized column label with a selector that reads the value from
			// the wrapped entity.
			defaultExportableFields.Add(new DynaExportableField<Database.ProductCategory, ProductCategoryModel>(CoreResources.Entities_Default_Properties_Code_Label, x => x.Entity.Code));
			defaultExportableFields.Add(new DynaExportableField<Database.ProductCategory, ProductCategoryModel>(CoreResources.Entities_Default_Properties_ExternalCode_Label, x => x.Entity.ExternalCode));
			defaultExportableFields.Add(new DynaExportableField<Database.ProductCategory, ProductCategoryModel>(CoreResources.Entities_Default_Properties_Description_Label, x => x.Entity.Description));

			ExportableFields = defaultExportableFields;
		}
	}
}
