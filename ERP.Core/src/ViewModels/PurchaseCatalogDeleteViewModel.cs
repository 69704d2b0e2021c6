/*
 * Wires deletion of a purchase catalog to the shared base delete logic. The owning list is
 * filtered again afterwards.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogDeleteViewModel : BaseDeleteViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        public PurchaseCatalogDeleteViewModel(IEditableListViewModel<PurchaseCatalogModel, PurchaseCatalog> editableListViewModel, PurchaseCatalogModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs only after the base deletion so that the list is filtered against the state
            // left by the delete.
            SourceEditableListViewModel.Filter();
        }
    }
}
