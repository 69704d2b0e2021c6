/*
 * Edit dialog for a deposit loading zone that works on the entity in place. Saving just refreshes
 * the parent list. Deleting removes the entity from the parent's collection and, when the context
 * tracks it, from the context as well.
 */
using ERP.Core.UserControls.DynaDepositLoadingZones;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.DynaDepositLoadingZones
{
    public class DynaDepositLoadingZoneEditViewModel: BaseEditViewModel<DepositLoadingZoneModel, DepositLoadingZone>
    {
        #region Constructor

        public DynaDepositLoadingZoneEditViewModel(BaseInnerEditableListViewModel<DepositLoadingZoneModel, DepositLoadingZone> editableList, DepositLoadingZoneModel model) : base(editableList, model, null)
        {
            Model = model;
        }

        #endregion

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        /// <summary>
        /// Removal from the context is skipped for a Detached entity, which EF would refuse to
        /// remove; a tracked entity is marked for deletion and is removed when the context saves.
        /// </summary>
        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.DepositLoadingZones.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #endregion
    }
}
