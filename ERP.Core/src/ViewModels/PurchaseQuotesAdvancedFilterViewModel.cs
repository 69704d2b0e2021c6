/*
 * Supplies the advanced filter for purchase quotes with two lazily built data sources. One maps
 * quote status ids to display names and is read once from the database. The other is a supplier
 * search list built with the inherited Window. Each is created on the first read of its property
 * and cached in a private field for the life of the instance, and the constructor only passes the
 * basic filter view model to the base class.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuotesAdvancedFilterViewModel : BaseAdvancedFilterViewModel<Models.PurchaseQuoteModel, PurchaseQuote>
    {
        #region Properties


        /// <summary>
        /// Stays null until the first get, then holds the same dictionary for every later read.
        /// </summary>
        private Dictionary<int, string> _statusComboItems;
        public Dictionary<int, string> StatusComboItems
        {
            get
            {
                if (_statusComboItems == null)
                {
                    // The context is opened with the currently selected connection string and
                    // disposed as soon as the dictionary is built, so the cached items keep no
                    // link to it.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Finds the combo box described as "QuoteStatus", loads its items eagerly,
                        // keys each item by Id and resolves its display text from its resource
                        // key.
                        _statusComboItems =
                            dbContext.ComboBoxes.Where(x => x.Description == "QuoteStatus")
                               .Include(x => x.ComboBoxItems).FirstOrDefault().ComboBoxItems
                               .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _statusComboItems;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Created once, on first access, and given this view model's Window.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
        }


        #endregion

        #region Constructors

        public PurchaseQuotesAdvancedFilterViewModel(BaseFilterViewModel<Models.PurchaseQuoteModel, PurchaseQuote> filterViewModel) : base(filterViewModel)
        {

        }

        #endregion

        #region Methods

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

        #endregion

    }
}
