/*
 * Binds a user counter and its source list to the base deletion view model. Delete is overridden
 * so the base deletion is not run from here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class UserCounterDeleteViewModel : BaseDeleteViewModel<UserCounterModel, UserCounter>
    {
        #region Constructors
        public UserCounterDeleteViewModel(IEditableListViewModel<UserCounterModel, UserCounter> editableListViewModel, UserCounterModel model) : base(editableListViewModel, model)
        {
        }

        #endregion

        #region Methods

        public override void Delete()
        {

        }

        #endregion
    }
}
