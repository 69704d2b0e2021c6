/*
 * Binds the generic delete screen to charge records, passing the list and model to
 * BaseDeleteViewModel.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ChargeDeleteViewModel : BaseDeleteViewModel<ChargeModel, Charge>
    {
        public ChargeDeleteViewModel(IEditableListViewModel<ChargeModel, Charge> editableListViewModel, ChargeModel model) : base(editableListViewModel, model) { }
    }
}
