/*
 * Deletes a sales catalog row through the base delete logic, then refilters the source list after
 * that deletion so the row no longer shows.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowDeleteViewModel : BaseDeleteViewModel<SalesCatalogRowModel, ERP.Database.SalesCatalogRow>
    {
        public SalesCatalogRowDeleteViewModel(IEditableListViewModel<SalesCatalogRowModel, ERP.Database.SalesCatalogRow> editableListViewModel, SalesCatalogRowModel model)
            : base(editableListViewModel, model)
        { }

        public override void Delete()
        {
            base.Delete();

            this.SourceEditableListViewModel.Filter();
        }
    }
}
