/*
 * Dialog view model for adding a paper additional cost, with lookups the form binds to: a currency
 * symbol and a flute definition list, each loaded once, and a price decimals count read from
 * settings on each access. SaveAsync saves the model through the view model's DbContext,
 * re-filters the list that opened the dialog, and queues a snackbar message on the window's
 * dispatcher. CancelAsync closes the dialog on the application's UI dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PaperAdditionalCostAddViewModel : BaseAddViewModel<PaperAdditionalCostModel, PaperAdditionalCost>
    {
        #region Construtors
        public PaperAdditionalCostAddViewModel(IEditableListViewModel<PaperAdditionalCostModel, PaperAdditionalCost> editableListViewModel, PaperAdditionalCostModel entityModel) : base(editableListViewModel, entityModel)
        { }
        #endregion Constructors

        #region Properties

        private string _defaultCurrency;
        /// <summary>
        /// Not cached, so each binding read goes back to AppSettings and picks up a changed
        /// setting.
        /// </summary>
        public int PriceDecimalsNumber => Domain.Components.AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
        public string DefaultCurrency
        {
            get
            {
                // Fetched on first read only; after that the cached symbol, or a value given to
                // the setter, is returned without asking CurrencyModel again.
                if (_defaultCurrency is null)
                {
                    _defaultCurrency = CurrencyModel.GetDefaultCurrency().Symbol;
                }

                return _defaultCurrency;
            }
            set
            {
                _defaultCurrency = value;
                NotifyPropertyChanged(nameof(DefaultCurrency));
            }
        }


        private System.Collections.Generic.Dictionary<int, string> _fluteDefinitionsComboItems;
        public System.Collections.Generic.Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // Built once from the non-deleted flute definitions, keyed by Id with Code as
                // display text; rows added or deleted later are not seen by this instance.
                if (_fluteDefinitionsComboItems == null)
                {
                    _fluteDefinitionsComboItems = this.DbContext.FluteDefinitions.Where(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Code);
                }


                return _fluteDefinitionsComboItems;
            }
        }

        #endregion Properties

        #region Methods

        public override async Task CancelAsync()
        {
            // Marshalled to the application dispatcher so CloseDialog runs on the UI thread from
            // any calling thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // Save runs synchronously on the shared DbContext; any non-null result counts as
            // success.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The list is re-filtered before the message is queued, so the new row is already
                // listed when the confirmation appears.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            // On failure the dialog stays open, because false is returned and CloseDialog is not
            // called here.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }
        #endregion Methods
    }
}
