/*
 * Manages a product's supplier references inside an editing form and opens modal add and edit
 * dialogs for them. The base class keeps the parent entity's collection and the database context;
 * this class provides the dialog content and builds models from entities through ModelBuilder.
 */
using System.Collections.ObjectModel;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductSupplierReferences;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.ProductSupplierReferences
{
    public class ProductSupplierReferencesInnerEditableListViewModel :
        BaseInnerEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference>
    {
        public ProductSupplierReferencesInnerEditableListViewModel(
            ObservableCollection<ProductSupplierReference> fatherCollection, ErpDatabaseContainer dbContext
        ) : base(fatherCollection, dbContext)
        {
            
        }

        public override void Add(object param)
        {
            // The add dialog receives this list and a model around a fresh entity; the title
            // argument is a resource key looked up elsewhere.
            WindowsManager.OpenWindowDialog(
                new AddWindow(new ProductSupplierReferenceAdd(this, new ProductSupplierReferenceModel(new ProductSupplierReference()))), 
                Window,
                "ProductSupplierReferences.ProductSupplierReferenceAdd.Title.Label");
        }

        public override void Delete(ProductSupplierReferenceModel model)
        {
            
        }

        public override void Edit(ProductSupplierReferenceModel model)
        {
            // The edit dialog works on the model passed in, together with this list.
            WindowsManager.OpenWindowDialog(
                new EditWindow(new ProductSupplierReferenceEdit(this, model)),
                Window,
                "ProductSupplierReferences.ProductSupplierReferenceEdit.Title.Label");
        }

        public override ProductSupplierReferenceModel ModelBuilder(ProductSupplierReference entity)
        {
            // Wraps the given entity in a new model.
            return new ProductSupplierReferenceModel(entity);
        }
    }
}
