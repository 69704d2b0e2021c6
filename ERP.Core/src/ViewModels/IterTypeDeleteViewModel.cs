/*
 * Deletes an iter type through the base delete logic and then re-filters the source list, so the
 * list shows the removal.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;


namespace ERP.Core.ViewModels
{
    public class IterTypeDeleteViewModel : BaseDeleteViewModel<IterTypeModel, IterType>
    {

        #region Constructors

        public IterTypeDeleteViewModel(IEditableListViewModel<IterTypeModel, IterType> editableListViewModel, IterTypeModel model) : base(editableListViewModel, model)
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
