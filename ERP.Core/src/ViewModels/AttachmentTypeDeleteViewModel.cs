/*
 * Deletes an attachment type through the base delete logic, then re-runs the filter on the list
 * that opened it so the grid reflects the removal.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class AttachmentTypeDeleteViewModel : BaseDeleteViewModel<AttachmentTypeModel, AttachmentType>
    {
        #region Constructors

        public AttachmentTypeDeleteViewModel(IEditableListViewModel<AttachmentTypeModel, AttachmentType> listViewModel,
            AttachmentTypeModel model) : base(listViewModel, model) { }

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
