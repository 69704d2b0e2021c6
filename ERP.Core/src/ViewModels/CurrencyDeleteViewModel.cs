/*
 * Confirms and carries out deletion of a currency, then re-filters the list the dialog was opened
 * from.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System.ComponentModel.Design;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
  public class CurrencyDeleteViewModel : BaseDeleteViewModel<CurrencyModel, Currency>
    {
    #region Constructors / Destructors

    public CurrencyDeleteViewModel(IEditableListViewModel<CurrencyModel, Currency> editableListViewModel, CurrencyModel model) : base(editableListViewModel, model)
        {
        }

    #endregion

    #region Methods

    public override void Delete()
        {
            // Order matters: the source list is re-filtered only after the base deletion has
            // returned.
            base.Delete();
            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
