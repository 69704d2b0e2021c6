/*
 * Backs the currency edit screen. The constructor loads the currency by id with its exchange rates
 * included. A lazily built inner list edits those rates on the same entity and context. Saving
 * goes through the model and, on success, re-filters the source list and shows a snackbar message.
 * Cancelling closes the dialog and, for a currency that is not new, reloads its values from the
 * database.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
  public class CurrencyEditViewModel : BaseEditViewModel<CurrencyModel, Currency>
    {
    #region Fields

    /// <summary>
    /// Cache for the inner exchange-rate list, created on the first read of the property below.
    /// </summary>
    public ExchangeRatesInnerEditableListViewModel _exchangeRatesInnerEditableListViewModel;

    #endregion

    #region Properties

    public ExchangeRatesInnerEditableListViewModel ExchangeRatesInnerEditableListViewModel
    {
      get
      {
        if (_exchangeRatesInnerEditableListViewModel == null)
        {
          // Reads Model.Entity, so the first access must come after the constructor has loaded
          // Model.
          _exchangeRatesInnerEditableListViewModel = new ExchangeRatesInnerEditableListViewModel(Model, Model.Entity.ExchangeRates, DbContext);
        }
        return _exchangeRatesInnerEditableListViewModel;
      }
    }

    #endregion

    #region Constructors / Destructors

    public CurrencyEditViewModel(IEditableListViewModel<CurrencyModel, Currency> editableListViewModel, int currencyId)
        : base(editableListViewModel, currencyId, null)
        {
            // The string list names navigation properties to load with the currency; ExchangeRates
            // feeds the inner rate list.
            Model = new CurrencyModel(currencyId, DbContext, new List<string>() { "ExchangeRates" });

      // Called only after Model has been loaded by id.
      InitializeViewModel();
    }

    #endregion

    #region Methods

    public override async Task<bool> SaveAsync()
    {
      // Save runs synchronously with the shared context; null means it failed.
      var result = Model.Save(DbContext);

      if (result != null)
      {
        // Refresh the list this screen was opened from before telling the user.
        SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)));
                return true;
            }

      // Reached only when Save returned null; the user gets the error snackbar and the caller gets
      // false.
      Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
      return false;

    }

        public override async Task CancelAsync()
        {
            // The dialog is closed on the application's UI thread before the entity is reloaded.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // A new entity has no stored row, so only existing currencies have their values
            // overwritten from the database.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public void Duplicate(ExchangeRate model)
        {

        }



        #endregion

    }
}
