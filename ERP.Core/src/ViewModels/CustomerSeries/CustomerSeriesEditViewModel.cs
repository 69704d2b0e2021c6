/*
 * Backs the edit form for one customer series row. It offers lookup dictionaries for series,
 * payment method, sales agent, commercial, bank, VAT and customer-block combos, each loaded once
 * on first read from a short-lived model that is disposed right after the query, keeping only rows
 * not marked deleted. The invoice-customer and deadline search lists are preset from the entity's
 * ids. Save and delete act only on the parent list's father collection and shared DbContext, with
 * no database write in this code. Dispose drops the cached dictionaries and disposes the two
 * search lists.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Deadlines;
using ERP.Database;
using LinqKit;

namespace ERP.Core.ViewModels.CustomerSeries
{
    public class CustomerSeriesEditViewModel : BaseEditViewModel<CustomerSeriesModel, Database.CustomerSeries>
    {
        private Dictionary<int, string> _seriesComboItems;
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query completes before the
                    // model is disposed. Labels join code and description; for example, code A1
                    // with description Main gives "A1 - Main".
                    using (SeriesModel model = new SeriesModel())
                        _seriesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
                
                return _seriesComboItems;
            }
        }

        private Dictionary<int, string> _paymentMethodComboItems;
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                if (_paymentMethodComboItems == null)
                {
                    // Same once-only load of undeleted rows, labelled code - description.
                    using (PaymentMethodModel model = new PaymentMethodModel())
                        _paymentMethodComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _paymentMethodComboItems;
            }
        }

        private Dictionary<int, string> _salesAgentComboItems;
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                {
                    using (SalesAgentModel model = new SalesAgentModel())
                        _salesAgentComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _salesAgentComboItems;
            }
        }

        private Dictionary<int, string> _commercialComboItems;
        public Dictionary<int, string> CommercialComboItems
        {
            get
            {
                if (_commercialComboItems == null)
                {
                    using (CommercialModel model = new CommercialModel())
                        _commercialComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _commercialComboItems;
            }
        }

        private Dictionary<int, string> _bankComboItems;
        public Dictionary<int, string> BankComboItems
        {
            get
            {
                if (_bankComboItems == null)
                {
                    // Banks are labelled by their Abi and Cab values instead of code and
                    // description.
                    using (BankModel model = new BankModel())
                        _bankComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Abi + " - " + x.Cab);
                }

                return _bankComboItems;
            }
        }

        private Dictionary<int, string> _vatComboItems;
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (VatModel model = new VatModel())
                        _vatComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _vatComboItems;
            }
        }

        private Dictionary<int, string> _customerBlockComboItems;
        public Dictionary<int, string> CustomerBlockComboItems
        {
            get
            {
                if (_customerBlockComboItems == null)
                {
                    // Keeps only items of the combo box described as CustomerBlocks. Each label is
                    // the text looked up through App.Resources by the item's resource key.
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                        _customerBlockComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _customerBlockComboItems;
            }
        }

        private CustomersDynaSearchListViewModel _invoiceCustomersSearchList;
        public CustomersDynaSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                // A missing InvoiceCustomerId is passed as 0. The list is built once, so a later
                // change to the id does not reset it.
                if (_invoiceCustomersSearchList == null)
                    _invoiceCustomersSearchList = new CustomersDynaSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);

                return _invoiceCustomersSearchList;
            }
        }

        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                // Preset from DeadlineId at first read and kept afterwards.
                if (_deadlinesDynaSearchListViewModel == null)
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);

                return _deadlinesDynaSearchListViewModel;
            }
        }

        public CustomerSeriesEditViewModel(BaseInnerEditableListViewModel<CustomerSeriesModel, Database.CustomerSeries> innerEditableListViewModel, CustomerSeriesModel model) : base(innerEditableListViewModel, model)
        {
        }

        /// <summary>
        /// The row always leaves the parent collection. It is removed from the DbContext when it
        /// is not in the Added state; an Added row has never been stored, so it is detached instead.
        /// </summary>
        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            var entry = SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity);
            if (entry.State != EntityState.Added)
                SourceInnerEditableListViewModel.DbContext.CustomerSeries.Remove(Model.Entity);
            else
                entry.State = EntityState.Detached;
            // Tells the parent list that ModelsList changed so its bound view refreshes after the
            // removal.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        /// <summary>
        /// Completes synchronously and always reports success. It only makes sure the entity is in
        /// the father collection, checked with Contains so saving the same row twice does not add
        /// it twice.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        /// <summary>
        /// Guards the local cleanup so a second Dispose call skips it.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs before the guard, so it is called on every Dispose call, not only
            // the first.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // With the dictionaries cleared, a read after disposal queries the lookup
                    // tables again.
                    if (_seriesComboItems != null)
                    {
                        _seriesComboItems = null;
                    }

                    if (_paymentMethodComboItems != null)
                    {
                        _paymentMethodComboItems = null;
                    }

                    if (_salesAgentComboItems != null)
                    {
                        _salesAgentComboItems = null;
                    }

                    if (_commercialComboItems != null)
                    {
                        _commercialComboItems = null;
                    }

                    if (_bankComboItems != null)
                    {
                        _bankComboItems = null;
                    }

                    if (_vatComboItems != null)
                    {
                        _vatComboItems = null;
                    }

                    if (_customerBlockComboItems != null)
                    {
                        _customerBlockComboItems = null;
                    }

                    // The search lists are disposable, unlike the dictionaries, so they are
                    // disposed before their fields are cleared.
                    if (_deadlinesDynaSearchListViewModel != null)
                    {
                        _deadlinesDynaSearchListViewModel.Dispose();
                        _deadlinesDynaSearchListViewModel = null;
                    }

                    if(_invoiceCustomersSearchList != null)
                    {
                        _invoiceCustomersSearchList.Dispose();
                        _invoiceCustomersSearchList = null;
                    }
                }

                disposedValue = true;
            }
        }
    }
}
