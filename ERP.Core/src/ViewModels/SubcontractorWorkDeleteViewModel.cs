/*
 * Deletes a subcontractor work through the base delete logic, then re-runs the source list's
 * filter so that the shown list reflects the removal.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SubcontractorWorkDeleteViewModel : BaseDeleteViewModel<SubcontractorWorkModel, SubcontractorWork>
    {
        #region Constructors
        public SubcontractorWorkDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SubcontractorWorkModel, SubcontractorWork> editableListViewModel, SubcontractorWorkModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        #region Methods
        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
