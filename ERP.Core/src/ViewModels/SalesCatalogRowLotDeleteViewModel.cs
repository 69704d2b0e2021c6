/*
 * Deletes a sales catalog row lot. It runs the base deletion and then removes the model from the
 * source list's ModelsList.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowLotDeleteViewModel : BaseDeleteViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot>
    {

        public SalesCatalogRowLotDeleteViewModel(IEditableListViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> editableListViewModel, SalesCatalogRowLotModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            // Runs after base.Delete, so the row leaves the visible list only once the base
            // deletion has finished.
            SourceEditableListViewModel.ModelsList.Remove(Model);
        }
    }
}
