/*
 * Deletes a declaration through the base delete logic and then reruns the source list's Filter, so
 * the list reflects the deletion.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.Declarations
{
    class DeclarationsDeleteViewModel : BaseDeleteViewModel<DeclarationModel, Database.Declaration>
    {
        public DeclarationsDeleteViewModel(IEditableListViewModel<DeclarationModel, Database.Declaration> editableListViewModel, DeclarationModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

    }
}
