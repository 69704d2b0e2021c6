/*
 * Add dialog for a deposit loading zone. Saving only appends the new entity to the parent list's
 * in-memory FatherCollection and refreshes its ModelsList, without touching the database context.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaDepositLoadingZones;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.DynaDepositLoadingZones
{
    public class DynaDepositLoadingZoneAddViewModel : BaseAddViewModel<DepositLoadingZoneModel, DepositLoadingZone>
    {
        #region Constructor

        public DynaDepositLoadingZoneAddViewModel(BaseInnerEditableListViewModel<DepositLoadingZoneModel, DepositLoadingZone> editableList, DepositLoadingZoneModel model) : base(editableList, model)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Always reports success; nothing in it awaits, so it completes synchronously.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #endregion
    }
}
