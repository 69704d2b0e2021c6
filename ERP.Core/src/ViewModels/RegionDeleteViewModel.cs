/*
 * Deletes a region through the base delete logic and then refreshes the list it came from.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class RegionDeleteViewModel : BaseDeleteViewModel<RegionModel, Region>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RegionDeleteViewModel(IEditableListViewModel<RegionModel, Region> editableListViewModel, RegionModel model) : 
            base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            // Runs after base.Delete so the refreshed list no longer holds the removed region.
            SourceEditableListViewModel.Filter();
        }
    }
}
