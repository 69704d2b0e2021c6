/*
 * Deletes through the base view model, then sets the machine-section list's MachineSections to
 * null; Cancel only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Deletes a machine section, then drops the source list's cached sections.
    /// </summary>
    public class MachineSectionDeleteViewModel : BaseDeleteViewModel<MachineSectionModel, MachineSection>
    {
        public MachineSectionDeleteViewModel(IEditableListViewModel<MachineSectionModel, MachineSection> editableListViewModel, MachineSectionModel model) : base(editableListViewModel, model) { }
        public override void Delete()
        {
            // The null is set only after the base deletion returns, so the list's sections are
            // cleared once the delete has run.
            base.Delete();
            (SourceEditableListViewModel as MachineSectionsEditableListViewModel).MachineSections = null;
        }

        public override void Cancel()
        {
            // Base Cancel is not called here.
            CloseDialog();
        }
    }
}
