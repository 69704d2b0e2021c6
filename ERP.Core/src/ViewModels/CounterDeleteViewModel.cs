/*
 * Deletes a counter through the base class, then calls Filter on the list that opened the dialog
 * so the list is rebuilt without the removed row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Deletes a counter and reloads the list.
    /// </summary>
    public class CounterDeleteViewModel : BaseDeleteViewModel<CounterModel, Counter>
    {
        public CounterDeleteViewModel(IEditableListViewModel<CounterModel, Counter> editableListViewModel, CounterModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
    }
}
