/*
 * Confirms and deletes a tool using only the base behaviour, without refreshing the source list
 * afterwards.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;

    public class ToolDeleteViewModel : BaseDeleteViewModel<ToolModel, Database.Tool>
    {
        public ToolDeleteViewModel(IEditableListViewModel<ToolModel, ERP.Database.Tool> editableListViewModel, ToolModel model)
            : base(editableListViewModel, model)
        {
        }
    }
}
