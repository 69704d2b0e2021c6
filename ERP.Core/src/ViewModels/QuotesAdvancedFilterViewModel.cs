/*
 * Supplies the quote advanced filter with its status choices and with customer and BOM search
 * lists. The status dictionary is read once from the database and cached. Both search view models
 * are created with the window on first read, and their setters can replace them.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Boms;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc/>
    public class QuotesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<QuoteModel, Quote>
    {
        #region Public Properties

        public Dictionary<int, string> StatusComboItems
        {
            get
            {
                // Loads the ComboBox described as QuoteStatus together with its items, then maps
                // each item Id to the text of its resource key; this relies on that ComboBox row
                // existing. The text is resolved in the culture that is current at first read, and
                // the culture change handler below does nothing, so the text is not refreshed.
                if (_statusComboItems == null)
                {
                    using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        _statusComboItems = context.ComboBoxes
                            .Where(x => x.Description == "QuoteStatus")
                            .Include(x => x.ComboBoxItems)
                            .FirstOrDefault()
                            .ComboBoxItems
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _statusComboItems;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created lazily on first read; a value set earlier through the setter is kept.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        /// <inheritdoc cref="BomsSearchListViewModel"/>
        public BomsSearchListViewModel BomsSearchListViewModel
        {
            get
            {
                if (_bomsSearchListViewModel == null)
                {
                    _bomsSearchListViewModel = new BomsSearchListViewModel(Window);
                }
                return _bomsSearchListViewModel;
            }

            set
            {
                _bomsSearchListViewModel = value;
            }
        }

        #endregion Public Properties

        #region Private Fields

        private Dictionary<int, string> _statusComboItems;

        private CustomersSearchListViewModel _customersSearchListViewModel;

        private BomsSearchListViewModel _bomsSearchListViewModel;

        #endregion Private Fields

        public QuotesAdvancedFilterViewModel(BaseFilterViewModel<QuoteModel, Quote> filterViewModel) : base(filterViewModel)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
