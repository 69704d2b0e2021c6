/*
 * Edits one CustomerConaiCeiling that belongs to a parent inner list, working on the parent's
 * in-memory collection rather than saving to the database itself. Two combo sources,
 * producing-customer types and Conai codifications, load lazily. Each uses its own short-lived
 * database context on the selected connection string, and the result stays cached in a field until
 * Dispose clears it. SaveAsync and Delete change the parent's FatherCollection, and Delete also
 * changes the parent's DbContext. Both then notify the parent that ModelsList changed so its view
 * refreshes.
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
    public class CustomerConaiCeilingEditViewModel : BaseEditViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling>
    {
        #region Attributes and constructors

        /// <summary>
        /// Lazily filled cache: null means not loaded yet, and Dispose sets it back to null.
        /// </summary>
        private Dictionary<int, string> _producingCustomerTypesComboItems;

        private Dictionary<int, string> _conaiCodificationsComboItems;

        #region IDisposable

        private bool disposedValue;

        #endregion


        #endregion Attributes and constructors

        #region ViewModel implementation

        public CustomerConaiCeilingEditViewModel(BaseInnerEditableListViewModel<CustomerConaiCeilingModel, CustomerConaiCeiling> innerEditableListViewModel, CustomerConaiCeilingModel model) : base(innerEditableListViewModel, model)
        {
        }

        public Dictionary<int, string> ProducingCustomerTypesComboItems
        {
            get
            {
                if (_producingCustomerTypesComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes the first non-deleted ComboBox described as
                        // ProducingCustomerTypes; First throws if none exists. Its non-deleted
                        // items map from Id to localized text, looked up by each item's
                        // NameResourceKey.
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
                        // Maps each non-deleted codification's Id to its Description, giving the
                        // key and label pairs of the combo.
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
            // Closing is marshalled to the UI thread through the WPF dispatcher.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // A new entity is not yet in the parent collection, while an edited one already is;
            // the check keeps an edited entity from being added twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Nothing is written to the database here; the parent list is told that ModelsList
            // changed so it rebuilds from the updated collection.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            
            return true;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A new entity only lived in the collection, so only an existing one is also removed
            // from the parent's DbContext set, which Entity Framework marks as deleted in that
            // context.
            if (!Model.Entity.IsNew)
                SourceInnerEditableListViewModel.DbContext.CustomerConaiCeilings.Remove(Model.Entity);
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        #endregion ViewModel implementation

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposedValue)
            {
                return;
            }

            // The cached combo items are dropped only on an explicit dispose; the getters would
            // reload them if read again.
            if (disposing)
            {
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
