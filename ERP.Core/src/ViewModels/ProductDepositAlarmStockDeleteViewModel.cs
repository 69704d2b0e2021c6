/*
 * Delete view model for stock alarms that passes the list and the model to its base class without
 * adding anything.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
public class ProductDepositAlarmStockDeleteViewModel : BaseDeleteViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock>
{
    #region Variables

    #endregion

    #region Constructores
    public ProductDepositAlarmStockDeleteViewModel(IEditableListViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock> editableListViewModel, ProductDepositAlarmStockModel model)
        : base(editableListViewModel, model)
    {
        }

        #endregion
    }
}
