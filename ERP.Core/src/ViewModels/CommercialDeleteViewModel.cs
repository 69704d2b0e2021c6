/*
 * Confirms deletion of a commercial. The base deletion runs first, then the source list is
 * re-filtered so the removed row drops out of the visible page.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CommercialDeleteViewModel : BaseDeleteViewModel<CommercialModel, Commercial>
    {
        #region Constructors
        public CommercialDeleteViewModel(IEditableListViewModel<CommercialModel, Commercial> editableListViewModel, CommercialModel model) : base(editableListViewModel, model)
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
