/*
 * Supplies the quotes view's advanced filter panel with its pickers and combo sources: customer
 * and BOM search lists, a status list read from a combo box table, quote statuses and sales
 * agents. Each member is built on first read and cached in its backing field, and nothing in this
 * class clears those caches except the BOM setter, so later data changes are not picked up. The
 * database-backed lists each open and dispose their own context or model around a single query.
 * The constructor only hands the quotes filter view model on to the base class.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using ERP.Database;
using ERP.Database.Views;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.QuotesView
{
    /// <summary>
    /// Advanced filter panel for the quotes view: customer, BOM, status lists and sales agent.
    /// </summary>
    public class QuotesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<QuoteItem>
    {
        #region Fields
        //---------------------------------------------------------------------------------------------------------------
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Keyed by combo box item id, with each item's resource key resolved to its localized
        /// label at load time.
        /// </summary>
        private Dictionary<int, string> _statusComboItems;
        private BomsSearchListViewModel _bomsSearchListViewModel;
        /// <summary>
        /// Built from the quote status records themselves, independent of the combo-box-backed
        /// status list above.
        /// </summary>
        private Dictionary<int, string> _quoteStatusComboItems;
        /// <summary>
        /// Keyed by sales agent id.
        /// </summary>
        private Dictionary<int, string> _salesAgentComboItems;
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Properties
        //---------------------------------------------------------------------------------------------------------------
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    // Created on first access with this panel's window as owner.
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                }

                return this._customersSearchListViewModel;
            }
        }

        public Dictionary<int, string> StatusComboItems
        {
            get
            {
                // The field is assigned only after ToDictionary succeeds, so a lookup that throws
                // leaves it null and the next read queries again.
                if (this._statusComboItems == null)
                {
                    // The Include loads the items in the same query, which is needed because the
                    // context is disposed as soon as this block ends.
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reads the items of the combo box named "QuoteStatus"; with no such row
                        // FirstOrDefault returns null and the getter throws.
                        this._statusComboItems = db.ComboBoxes
                            .Where(x => x.Description == "QuoteStatus")
                            .Include(x => x.ComboBoxItems)
                            .FirstOrDefault()
                            .ComboBoxItems
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return this._statusComboItems;
            }
        }

        public BomsSearchListViewModel BomsSearchListViewModel
        {
            get
            {
                if (this._bomsSearchListViewModel == null)
                {
                    // Lazily created unless a caller has already set one through the setter.
                    this._bomsSearchListViewModel = new BomsSearchListViewModel(this.Window);
                }

                return this._bomsSearchListViewModel;
            }
            // Assigning null makes the next read create a new list for the current window.
            set
            {
                this._bomsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> QuoteStatusComboItems
        {
            get
            {
                if (this._quoteStatusComboItems == null)
                {
                    // ToDictionary enumerates all entities before the model is disposed, so the
                    // cached labels never touch a closed model.
                    using (QuoteStatusModel quoteStatusModel = new QuoteStatusModel())
                    {
                        // Shows "code - description", skipping deleted statuses; the list is built
                        // once and cached.
                        this._quoteStatusComboItems = quoteStatusModel
                            .GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._quoteStatusComboItems;
            }
        }

        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                // Two agents sharing an Id would make ToDictionary throw, leaving the field null
                // for a retry on the next read.
                if (this._salesAgentComboItems == null)
                {
                    using (SalesAgentModel salesAgentModel = new SalesAgentModel())
                    {
                        // Only agents not marked deleted are offered, labelled "code -
                        // description" and keyed by id.
                        this._salesAgentComboItems = salesAgentModel
                            .GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                    }
                }

                return this._salesAgentComboItems;
            }
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion

        #region Constructors
        //---------------------------------------------------------------------------------------------------------------
        public QuotesViewAdvancedFilterViewModel(QuotesViewFilterViewModel filterViewModel)
            : base(filterViewModel)
        {
        }
        //---------------------------------------------------------------------------------------------------------------
        #endregion
    }
}
