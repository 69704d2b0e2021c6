using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the deletion of an <see cref="AvailableHeight"/>
    /// </summary>
    public class AvailableHeightDeleteViewModel : BaseDeleteViewModel<AvailableHeightModel, AvailableHeight>
    {
        #region Constructors
        /// <summary>
        /// Constructor for the <see cref="AvailableHeightDeleteViewModel"/>
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="model"></param>
        public AvailableHeightDeleteViewModel(IEditableListViewModel<AvailableHeightModel, AvailableHeight> editableListViewModel, AvailableHeightModel model) : base(editableListViewModel, model)
        {
        }
        #endregion

        /// <summary>
        /// Deletes the model, does not save on the database
        /// </summary>
        public override void Delete()
        {
            // The base delete runs before the refilter, so the refreshed list no longer shows the
            // removed row.
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
