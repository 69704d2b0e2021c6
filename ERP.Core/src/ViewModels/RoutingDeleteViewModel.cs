/*
 * Deletes a routing through the base delete logic and then reloads the source list so the view
 * matches the data.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class RoutingDeleteViewModel : BaseDeleteViewModel<RoutingModel, Routing>
    {
        public RoutingDeleteViewModel(IEditableListViewModel<RoutingModel, Routing> editableListViewModel, RoutingModel model) : base(editableListViewModel, model)
        {
        }

        #region Methods

        public override void Delete()
        {
            base.Delete();
            // Runs only after base.Delete returns, so the reload comes after the deletion.
            SourceEditableListViewModel.Filter();
        }

        #endregion Methods
    }
}
