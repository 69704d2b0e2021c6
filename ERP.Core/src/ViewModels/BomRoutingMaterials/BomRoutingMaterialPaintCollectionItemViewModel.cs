using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.BomRoutingMaterials
{
    /// <summary>
    /// One varnish slot of an offset printing step (varnishes listed apart from the inks): a
    /// slot of the shared ink/varnish row, its material type always the varnish one.
    /// </summary>
    public class BomRoutingMaterialPaintCollectionItemViewModel : BomRoutingMaterialsColorsPaintsCollectionItemViewModel
    {
        public BomRoutingMaterialPaintCollectionItemViewModel(BomRoutingMaterialModel model, DynaWindow window, ErpDatabaseContainer dbContext,
            BomRoutingMaterialsPaintsInnerEditableListViewModel sourceEditableList)
            : base(model, window, dbContext, sourceEditableList, sourceEditableList.BomRoutingEditViewModel, 0)
        {
        }

        /// <summary>
        /// The real volume of the varnish's anilox roll.
        /// </summary>
        public decimal? AniloxPaintQuantity
        {
            get => AniloxQuantity;
            set => AniloxQuantity = value;
        }
    }
}
