/*
 * Deletes a FEFCO box through the base delete logic, then re-filters the owning list so the
 * removed row no longer shows.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxDeleteViewModel : BaseDeleteViewModel<FefcoBoxModel, FefcoBox>
    {
        #region Constructor
        public FefcoBoxDeleteViewModel(IEditableListViewModel<FefcoBoxModel, FefcoBox> editableListViewModel, FefcoBoxModel model) : base(editableListViewModel, model)
        {
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Delete the model
        /// </summary>
        public override void Delete()
        {     
           base.Delete();
           // Runs after base.Delete so the reload reflects the removal; it requires a non-null
           // source list.
           SourceEditableListViewModel.Filter();
       }
        #endregion Public Methods
    }
}
