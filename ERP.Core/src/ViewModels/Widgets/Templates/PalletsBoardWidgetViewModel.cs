using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    /// <summary>
    /// Board widget of the pallets; its view shows no figures yet.
    /// </summary>
    public class PalletsBoardWidgetViewModel : BoardWidgetViewModel
    {
        public PalletsBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
            : base(editableListViewModel, model, null)
        {
        }
    }
}
