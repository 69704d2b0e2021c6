/*
 * Builds the add form for a customer series row. Each combo source is a dictionary from entity id
 * to display text, loaded from its model on first read with deleted rows filtered out, and kept
 * until Dispose. The invoice-customer and deadline search lists are also created on first read,
 * seeded with the ids the entity holds at that moment. SaveAsync does not write to the database.
 * It puts the entity into the parent editable list's collection and tells that list to refresh
 * ModelsList. Dispose drops the cached dictionaries and disposes both search lists.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Win32 = System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Customers;

namespace ERP.Core.ViewModels.CustomerSeries
{
	public class CustomerSeriesAddViewModel : BaseAddViewModel<CustomerSeriesModel, Database.CustomerSeries>
	{
		#region Properties

		/// <summary>
		/// Stays null until SeriesComboItems is first read. Dispose sets it back to null, so a read
		/// after that would query again.
		/// </summary>
		private Dictionary<int, string> _seriesComboItems;
		public Dictionary<int, string> SeriesComboItems
		{
			get
			{
				if(_seriesComboItems == null)
				{
					using (SeriesModel m = new SeriesModel())
					{
						// ToDictionary runs the query inside the using block, so the rows are
						// fetched before the model is disposed. A code "A" with description "Main"
						// shows as "A - Main".
						_seriesComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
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
					using (PaymentMethodModel m = new PaymentMethodModel())
					{
						_paymentMethodComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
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
					using (SalesAgentModel m = new SalesAgentModel())
					{
						_salesAgentComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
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
					using (CommercialModel m = new CommercialModel())
					{
						_commercialComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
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
					using (BankModel m = new BankModel())
					{
						// Banks are labelled by Abi and Cab joined with " - ", not by code and
						// description.
						_bankComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Abi + " - " + x.Cab);
					}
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
					using (VatModel m = new VatModel())
					{
						_vatComboItems = m.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
					}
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
					using (ComboBoxItemModel m = new ComboBoxItemModel())
					{
						// Only items whose combo box Description is "CustomerBlocks" are kept. The
						// label is the localized resource text looked up by NameResourceKey.
						_customerBlockComboItems = m.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CustomerBlocks").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, null, null));
					}
				}
				return _customerBlockComboItems;
			}
		}

		private CustomersDynaSearchListViewModel _invoiceCustomersSearchList;
		public CustomersDynaSearchListViewModel InvoiceCustomersSearchList
		{
			get
			{
				if (_invoiceCustomersSearchList == null)
				{
					// A null InvoiceCustomerId is passed as 0. The id is read once, so a later
					// change to the entity does not reach an already built list.
					_invoiceCustomersSearchList = new CustomersDynaSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
				}
				return _invoiceCustomersSearchList;
			}
		}

		private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
		public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
		{
			get
			{
				if (_deadlinesDynaSearchListViewModel == null)
				{
					// DeadlineId is read only when the list is first built.
					_deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(Model.Entity.DeadlineId, Window);
				}
				return _deadlinesDynaSearchListViewModel;
			}
		}

        #endregion Properties

        #region Constructors

        /// <summary>
        /// A new series row starts with both discounts at 0, overwriting whatever the model held.
        /// </summary>
        public CustomerSeriesAddViewModel(BaseInnerEditableListViewModel<CustomerSeriesModel, Database.CustomerSeries> innerEditableListViewModel, CustomerSeriesModel entityModel) : base(innerEditableListViewModel, entityModel)
		{
			Model.Entity.Discount1 = 0;
			Model.Entity.Discount2 = 0;
		}
		#endregion Constructors
		
		/// <summary>
		/// Aggiunge l'entità alla collezione padre se non ancora presente e notifica l'aggiornamento della lista
		/// </summary>
		/// <returns></returns>
		public override async Task<bool> SaveAsync()
		{
			//eseguo l'aggiunta del nuovo item e il refresh della combo, così posso selezionare l'item inserito
			if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
			{
				SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			}
			// This runs even when the entity was already in the collection, so edits to an
			// existing row also refresh the list. The method has no failure path.
			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
			return true;
		}

		#region IDisposable Support

		/// <summary>
		/// Set after the first disposing pass so that a second Dispose call skips the cleanup.
		/// </summary>
		private bool disposedValue;

		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first and on every call, even after this class's own
			// cleanup has run.
			base.Dispose(disposing);

			if (!disposedValue)
			{
				if (disposing)
				{
					//pulisco gli oggetti usati da questo viewmodel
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

					if (_deadlinesDynaSearchListViewModel != null)
					{
						// The search lists own resources and are disposed. The dictionaries are
						// only dropped.
						_deadlinesDynaSearchListViewModel.Dispose();
						_deadlinesDynaSearchListViewModel = null;
					}

					if (_invoiceCustomersSearchList != null)
					{
						_invoiceCustomersSearchList.Dispose();
						_invoiceCustomersSearchList = null;
					}
				}
				disposedValue = true;
			}
		}
		#endregion IDisposable Support
	}
}
