/*
 * Dialog view model for editing an existing paper additional cost. It loads the record by id into
 * the view model's DbContext, then offers the form the same lookups as the add dialog: a price
 * decimals count read from settings on each access, and a currency symbol and flute definition
 * list loaded once. Saving goes through that same context, re-filters the source list and queues a
 * snackbar message; cancelling only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class PaperAdditionalCostEditViewModel : BaseEditViewModel<PaperAdditionalCostModel, PaperAdditionalCost>
    {
        #region Constructors
        public PaperAdditionalCostEditViewModel(IEditableListViewModel<PaperAdditionalCostModel, PaperAdditionalCost> editableListViewModel, int paperAdditionalCostId) : base(editableListViewModel, paperAdditionalCostId)
        {
            // The base constructor must already have set DbContext, because the model loads the
            // entity through it here; InitializeViewModel runs after the model exists.
            Model = new PaperAdditionalCostModel(paperAdditionalCostId, DbContext);
            InitializeViewModel();
        }
        #endregion Constructors

        #region Properties
        private string _defaultCurrency;
        /// <summary>
        /// Not cached, so each read reflects the current setting.
        /// </summary>
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");
        public string DefaultCurrency
        {
            get
            {
                // Loaded on first read; after that the cached symbol or a value set through the
                // setter is returned.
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
                if (_fluteDefinitionsComboItems == null)
                {
                    // Built once from non-deleted flute definitions, Id to Code; changes made
                    // later are not picked up by this instance.
                    _fluteDefinitionsComboItems = this.DbContext.FluteDefinitions.Where(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Code);
                }


                return _fluteDefinitionsComboItems;
            }
        }

        #endregion Properties

        #region Methods
        public override async Task<bool> SaveAsync()
        {
            // Because the model was loaded through this same context, Save persists the edited
            // entity; a non-null result is treated as success.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                // The source list is refreshed before the confirmation so it already shows the
                // edited values.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            // False keeps the dialog open and leaves the unsaved edits in the model.
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        public override async Task CancelAsync()
        {
            // Only closes the dialog on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        #endregion Methods
    }
}
