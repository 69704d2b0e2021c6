using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for deleting entities.
    /// Extends BaseDeleteViewModel class.
    /// </summary>
    public class ToolFamilyDeleteViewModel : BaseDeleteViewModel<ToolFamilyModel, ToolFamily>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editableListViewModel">The source editable list view model</param>
        /// <param name="model">E model to be deleted.</param>
        public ToolFamilyDeleteViewModel(IEditableListViewModel<ToolFamilyModel, ToolFamily> editableListViewModel, ToolFamilyModel model) : base(editableListViewModel, model)
        {

        }

        /// <summary>
        /// The delete action.
        /// </summary>
        public override void Delete()
        {
            // The list is filtered only after the base delete, so the removed row no longer shows.
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
