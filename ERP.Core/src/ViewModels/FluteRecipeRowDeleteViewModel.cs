/*
 * Confirms removal of a flute recipe row and then re-filters the owning list, so the display
 * matches the data.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeRowDeleteViewModel : BaseDeleteViewModel<FluteRecipeRowModel, FluteRecipeRow>
    {
        public FluteRecipeRowDeleteViewModel(IEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow> editableListViewModel, FluteRecipeRowModel model) : base(editableListViewModel, model)
        {

        }

        /// <summary>
        /// Runs the base deletion first, then re-queries the list.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            this.SourceEditableListViewModel.Filter();
        }
    }
}
