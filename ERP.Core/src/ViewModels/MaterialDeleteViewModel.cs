/*
 * Confirmation view model for deleting a material: the base class performs the deletion, then the
 * originating list is re-filtered.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MaterialDeleteViewModel : BaseDeleteViewModel<MaterialModel, Material>
    {  
        public MaterialDeleteViewModel(IEditableListViewModel<MaterialModel, Material> editableListViewModel, MaterialModel model) 
            : base(editableListViewModel, model)
        {
        }      

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the refresh happens once the deletion has run.
            SourceEditableListViewModel.Filter();
        }
    }
}
