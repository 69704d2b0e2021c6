/*
 * Manages a product's customer references inside an editing form and opens modal add and edit
 * dialogs for them. The base class holds the parent entity's collection and the database context;
 * this class supplies the dialog content and turns entities into models through ModelBuilder.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductCustomerReferences;
using ERP.Core.ViewModels.ProductCustomerReferences;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductCustomerReferences
{
    public class ProductCustomerReferencesInnerEditableListViewModel :
        BaseInnerEditableListViewModel<ProductCustomerReferenceModel, ProductCustomerReference>
    {
        public ProductCustomerReferencesInnerEditableListViewModel(
            ObservableCollection<ProductCustomerReference> fatherCollection, ErpDatabaseContainer dbContext
        ) : base(fatherCollection, dbContext)
        {
            
        }

        public override void Add(object param)
        {
            // A new empty entity wrapped in a model goes to the add dialog together with this
            // list; the last argument is a resource key for the title, not display text.
            WindowsManager.OpenWindowDialog(
                new AddWindow(new ProductCustomerReferenceAdd(this, new ProductCustomerReferenceModel(new ProductCustomerReference()))), 
                Window,
                "ProductCustomerReferences.ProductCustomerReferenceAdd.Title.Label");
        }

        public override void Delete(ProductCustomerReferenceModel model)
        {
            
        }

        public override void Edit(ProductCustomerReferenceModel model)
        {
            // The selected model itself, not a new one, is passed to the edit dialog along with
            // this list.
            WindowsManager.OpenWindowDialog(
                new EditWindow(new ProductCustomerReferenceEdit(this, model)),
                Window,
                "ProductCustomerReferences.ProductCustomerReferenceEdit.Title.Label");
        }

        public override ProductCustomerReferenceModel ModelBuilder(ProductCustomerReference entity)
        {
            // Wraps the given entity in a new model.
            return new ProductCustomerReferenceModel(entity);
        }
    }
}
