/*
 * Supplies a dialog for a new customer ceiling with two lookup dictionaries and commits the entity
 * into the parent list's collection. Each dictionary is read lazily from its own short-lived
 * database context on first access and kept until Dispose clears it. SaveAsync appends the entity
 * to FatherCollection and raises a change on ModelsList so the parent list shows it, while
 * CancelAsync only closes the dialog.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Builds a new ceiling for the parent customer. Saving only adds it to the parent collection
    /// and does not write to the database.
    /// </summary>
    public class CustomerConaiCeilingAddViewModel : BaseAddViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling>
    {
        #region Attributes and constructors

        /// <summary>
        /// Combo item id to localized name; null until ProducingCustomerTypesComboItems is first
        /// read.
        /// </summary>
        private Dictionary<int, string> _producingCustomerTypesComboItems;

        /// <summary>
        /// Codification id to its description; null until ConaiCodificationsComboItems is first
        /// read.
        /// </summary>
        private Dictionary<int, string> _conaiCodificationsComboItems;

        #region IDisposable

        private bool disposedValue;

        #endregion

        #endregion Attributes and constructors

        #region ViewModel implementation

        public CustomerConaiCeilingAddViewModel(BaseInnerEditableListViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling> innerEditableListViewModel, CustomerConaiCeilingModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Cached after the first read. First() throws if the "ProducingCustomerTypes" combo box is
        /// missing or deleted.
        /// </summary>
        public Dictionary<int, string> ProducingCustomerTypesComboItems
        {
            get
            {
                if (_producingCustomerTypesComboItems == null)
                {
                    // The context is opened just for this read and disposed at once, so the cache
                    // does not depend on the dialog's or the parent's context; it uses whichever
                    // connection is selected at the first read.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Include brings the items in with the combo box, and deleted items are
                        // dropped in memory after First; names are resolved through resources at
                        // load time, so a later culture change does not alter the cached names.
                        _producingCustomerTypesComboItems = dbContext.ComboBoxes
                                                                     .Where(x => x.IsDeleted == false)
                                                                     .Where(x => x.Description == "ProducingCustomerTypes")
                                                                     .Include(x => x.ComboBoxItems)
                                                                     .First()
                                                                     .ComboBoxItems
                                                                     .Where(x => x.IsDeleted == false)
                                                                     .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));

                    }
                }
                return _producingCustomerTypesComboItems;
            }
        }

        public Dictionary<int, string> ConaiCodificationsComboItems
        {
            get
            {
                if (_conaiCodificationsComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // An empty or fully deleted table yields an empty dictionary rather than
                        // an error, unlike the combo box lookup above.
                        _conaiCodificationsComboItems = dbContext.ConaiCodifications
                                                                 .Where(x => x.IsDeleted == false)
                                                                 .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _conaiCodificationsComboItems;
            }
        }

        public override async Task CancelAsync()
        {
            // Invoke blocks until CloseDialog has run on the UI thread; the method has no await,
            // so it completes synchronously.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // The guard stops a second save of the same dialog from adding a duplicate to the
            // parent list.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Raised even when the entity was already present, and the method returns true with no
            // validation of its own.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        #endregion ViewModel implementation

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposedValue)
            {
                return;
            }

            if (disposing)
            {
                // Clearing the caches means a later read of either property queries the database
                // again.
                if (_producingCustomerTypesComboItems != null)
                {
                    _producingCustomerTypesComboItems = null;
                }

                if (_conaiCodificationsComboItems != null)
                {
                    _conaiCodificationsComboItems = null;
                }
            }


            disposedValue = true;
        }
    }
}
