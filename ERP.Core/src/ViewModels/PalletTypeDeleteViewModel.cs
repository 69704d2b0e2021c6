/*
 * Deletes a pallet type through the base delete logic, then re-runs the filter on the source list
 * so the grid no longer shows the removed row.
 */
#region

using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

#endregion

namespace ERP.Core.ViewModels
{
    public class PalletTypeDeleteViewModel : BaseDeleteViewModel<PalletTypeModel, PalletType>
    {
        #region Constructors

        public PalletTypeDeleteViewModel(IEditableListViewModel<PalletTypeModel, PalletType> editableListViewModel,
                                         PalletTypeModel                                     model) : base(
            editableListViewModel, model)
        {
        }

        #endregion

        #region Override Methods

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
