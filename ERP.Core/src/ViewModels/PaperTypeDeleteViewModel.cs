/*
 * Confirms deletion of a paper type: after the base class performs the delete, the list the dialog
 * came from is filtered again so the removed row disappears.
 */
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class PaperTypeDeleteViewModel : BaseDeleteViewModel<PaperTypeModel, PaperType>
    {


        public PaperTypeDeleteViewModel(IEditableListViewModel<PaperTypeModel, PaperType> editableListViewModel, PaperTypeModel model) : base(editableListViewModel, model)
        {
        }


        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
