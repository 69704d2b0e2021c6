/*
 * Handles deleting a role that was chosen from a roles list. After the base deletion runs, it
 * refreshes the list the role came from.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class RoleDeleteViewModel : BaseDeleteViewModel<RoleModel, Role>
    {
        #region Properties declaration
        #endregion

        #region Class constructors

        public RoleDeleteViewModel(IEditableListViewModel<RoleModel, Role> editableListViewModel, RoleModel model) : base(editableListViewModel, model)
        { }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        public override void Delete()
        {
            base.Delete();
            // Re-running the source list's filter makes the deleted role disappear from that list.
            SourceEditableListViewModel.Filter();
        }
        #endregion

        #region Event and events methods
        #endregion
    }
}
