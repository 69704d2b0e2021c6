/*
 * Confirmation-dialog view model for deleting a loading zone; after the base deletion it reruns
 * the source list's filter whenever a source list is set.
 */
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.DynaDepositLoadingZones
{
    public class DynaDepositLoadingZonesDeleteViewModel: BaseDeleteViewModel<DepositLoadingZoneModel, DepositLoadingZone>
    {
        #region Constructor

        public DynaDepositLoadingZonesDeleteViewModel(DepositLoadingZoneModel depositLoadingZoneModel):base(depositLoadingZoneModel)
        {
        }

        #endregion

        #region Methods

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel?.Filter();
        }

        #endregion
    }
}
