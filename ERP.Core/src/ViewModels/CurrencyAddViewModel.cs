/*
 * Backs the screen that creates a currency. A lazily built inner list edits the currency's
 * exchange rates on the same entity and database context that the save uses. Saving calls the
 * model's Save with that context. A non-null result re-filters the list this screen came from,
 * shows the saved message and returns true. Otherwise it shows the error message and returns
 * false.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;

namespace ERP.Core.ViewModels
{
  public class CurrencyAddViewModel : BaseAddViewModel<CurrencyModel, Currency>
    {
    #region Fields

    /// <summary>
    /// Cache for the inner exchange-rate list, filled on the first read of the property below.
    /// </summary>
    public ExchangeRatesInnerEditableListViewModel _exchangeRatesInnerEditableListViewModel;

    #endregion

    #region Constructors / Destructors

    public CurrencyAddViewModel(IEditableListViewModel<CurrencyModel, Currency> editableListViewModel, CurrencyModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

    #endregion

    #region Properties

    public ExchangeRatesInnerEditableListViewModel ExchangeRatesInnerEditableListViewModel
    {
      get
      {
        if (_exchangeRatesInnerEditableListViewModel == null)
        {
          // Gets the same model, that model's ExchangeRates collection and the shared DbContext,
          // so the inner list works on the entity this view model saves.
          _exchangeRatesInnerEditableListViewModel = new ExchangeRatesInnerEditableListViewModel(Model, Model.Entity.ExchangeRates, DbContext);
        }
        return _exchangeRatesInnerEditableListViewModel;
      }
    }

        #endregion

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            // A null result is treated as a failed save; any other value counts as success.
            var result = Model.Save(DbContext);

            if (result != null)
            {
        // Re-filter the source list only after a successful save.
        SourceEditableListViewModel.Filter();
                // The message is queued through the window's dispatcher so it runs on the thread
                // that owns the window.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)));
                return true;
            }

      Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)));
      return false;

    }

        public override async Task CancelAsync()
        {

        }

    #endregion

    }
}
