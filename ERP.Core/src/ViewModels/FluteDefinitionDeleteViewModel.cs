/*
 * Deletes a flute definition through the base delete logic. It then calls the source list's
 * Filter, so the list is re-run after the removal.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FluteDefinitionDeleteViewModel : BaseDeleteViewModel<FluteDefinitionModel, FluteDefinition>
    {
        public FluteDefinitionDeleteViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<FluteDefinitionModel, FluteDefinition> editableListViewModel, FluteDefinitionModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }
    }
}
