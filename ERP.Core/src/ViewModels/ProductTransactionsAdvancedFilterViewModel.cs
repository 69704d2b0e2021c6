using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels;
using ERP.Database.Authentication;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using Infralution.Localization.Wpf;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Product Transaction Advanced Filter View Model.
	/// </summary>
	public class ProductTransactionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductTransactionModel, ProductTransaction>
	{
		#region Public properties

		/// <summary>
		/// Gets or sets transaction type model.
		/// </summary>
		public TransactionTypeModel TransactionTypeModel { get; set; }

		/// <summary>
		/// Gets or sets builder field value detail.
		/// </summary>
		public string BuilderFieldValueDetail { get; set; }

		/// <summary>
		/// Customers search list View Model.
		/// </summary>
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			// Created lazily on first read, so the customers search list is built only when the
			// filter view actually binds to it and reuses the owning Window.
			get
			{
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

		/// <summary>
		/// Machines editable list View Model.
		/// </summary>
		public MachinesEditableListViewModel MachinesEditableListViewModel
		{
			get
			{
				if (_machinesEditableListViewModel == null)
				{
					// Pagination is switched off so the machine selector shows every machine at
					// once rather than one page.
					_machinesEditableListViewModel = new MachinesEditableListViewModel(shouldPaginate: false);
					// The ordering by Code must be added before BuildList runs; added afterwards
					// it would not apply to the list that is already loaded.
					_machinesEditableListViewModel.Paginator.QueryBuilder.DefaultOrderAscExpressions.Add(x => x.Code);
					// Fills the list once, on first access; later reads return the same instance
					// without reloading from the database.
					_machinesEditableListViewModel.BuildList(_machinesEditableListViewModel.ModelBuilder);
				}

				return _machinesEditableListViewModel;
			}

			set
			{
				_machinesEditableListViewModel = value;
			}
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Customers search list View Model.
		/// </summary>
		private CustomersSearchListViewModel _customersSearchListViewModel;

		/// <summary>
		/// Machines edittable list View Model.
		/// </summary>
		private MachinesEditableListViewModel _machinesEditableListViewModel;

		#endregion

		#region Base methods

		/// <summary>
		/// Changes the culture details.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="args"></param>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
			// An empty property name tells WPF that every binding on this view model is stale, so
			// all localized labels refresh after a culture change.
			NotifyPropertyChanged("");
		}

		#endregion
	}
}
