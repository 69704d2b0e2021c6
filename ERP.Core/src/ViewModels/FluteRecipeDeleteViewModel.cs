/*
 * Confirms deletion of a flute recipe. After the base class performs the delete, the source list
 * re-runs its filter, so the displayed page no longer shows the removed recipe.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeDeleteViewModel : BaseDeleteViewModel<FluteRecipeModel, FluteRecipe>
    {

        #region Constructor

        public FluteRecipeDeleteViewModel(IEditableListViewModel<FluteRecipeModel, FluteRecipe> editableListViewModel, FluteRecipeModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Command Methods
        public override void Delete()
        {
            base.Delete();
            this.SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
