/*
 * Manages a contract's rows together with the order rows tied to that contract. Item view models
 * are built lazily from ModelsList. Selecting an item opens its edit panel in ContractRowContent
 * and narrows the linked OrderRowsViewListViewModel to that row's order rows. Clearing the
 * selection closes the panel and shows every order row of the contract. Add and Edit pass
 * _exitContent to their panels so a panel can close itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ContractRows;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
	public class ContractRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<ContractRowModel, ContractRow>
	{
		#region Properties

		private List<ContractRowsCollectionItemViewModel> _contractRowsCollectionItemViewModels;

		public List<ContractRowsCollectionItemViewModel> ContractRowsCollectionItemViewModels
		{
			get
			{
				// The list is built from ModelsList on first read and then cached. A later change
				// to ModelsList only shows up after this property is set again, for example to
				// null, which forces a rebuild.
				if (_contractRowsCollectionItemViewModels == null)
				{
					_contractRowsCollectionItemViewModels =
						ModelsList.Select(x => new ContractRowsCollectionItemViewModel(x, Window, DbContext, this)).ToList();
				}

				return _contractRowsCollectionItemViewModels;
			}
			set
			{
				_contractRowsCollectionItemViewModels = value;
				NotifyPropertyChanged("ContractRowsCollectionItemViewModels");
			}
		}

		private ContractRowsCollectionItemViewModel _selectedContractRowsCollectionItemViewModel;

		public ContractRowsCollectionItemViewModel SelectedContractRowsCollectionItemViewModel
		{
			get => _selectedContractRowsCollectionItemViewModel;
			set
			{
				_selectedContractRowsCollectionItemViewModel = value;

				// Null means no row is selected: the panel is closed and the order list falls back
				// to all order rows of the contract.
				if (_selectedContractRowsCollectionItemViewModel == null)
				{
					ContractRowContent = null;
					BuildList();
				}
				else
				{
					// Edit reads the selected item from the field, so the field must be assigned
					// before this call.
					Edit(null);
					BuildList(_selectedContractRowsCollectionItemViewModel.Model);
				}

				NotifyPropertyChanged("SelectedContractRowsCollectionItemViewModel");
			}
		}

		public Contract FatherEntity { get; set; }

		private UserControl _contractRowContent;

		public UserControl ContractRowContent
		{
			get => _contractRowContent;
			set
			{
				// The outgoing panel's DataContext is disposed before the swap. This expects every
				// DataContext placed here to implement IDisposable.
				if (_contractRowContent != null)
				{
					(_contractRowContent.DataContext as IDisposable).Dispose();

					_contractRowContent = null;
				}

				_contractRowContent = value;

				NotifyPropertyChanged("ContractRowContent");
			}
		}

		public OrderRowsViewListViewModel OrderRowsViewListViewModel { get; set; }

		#endregion

		#region Constructors

		public ContractRowsInnerEditableListViewModel(ObservableCollection<ContractRow> fatherCollection,
			ErpDatabaseContainer dbContext, Contract fatherEntity, OrderRowsViewListViewModel orderRowsViewListViewModel) : base(fatherCollection, dbContext)
		{
			FatherEntity = fatherEntity;
			OrderRowsViewListViewModel = orderRowsViewListViewModel;
		}

		#endregion

		#region Methods

		public override ContractRowModel ModelBuilder(ContractRow entity)
		{
			return new ContractRowModel(entity);
		}

		public override void Add(object param)
		{
			// The new row is linked to FatherEntity through the nested Entity initializer. It is
			// not added to FatherCollection here.
			var model = new ContractRowModel(new ContractRow())
			{
				Entity =
				{
					Contract = FatherEntity
				}
			};

			ContractRowContent = ContentPresenterTemplate.BuildContentPresenterTemplate(
				new ContractRowAdd(this, model, FatherEntity, _exitContent, Window));
		}

		public override void Edit(ContractRowModel model)
		{
			// Uses the currently selected item rather than the model argument, which lets the
			// selection setter call it with null.
			ContractRowContent = ContentPresenterTemplate.BuildContentPresenterTemplate(new ContractRowEdit(this,
				SelectedContractRowsCollectionItemViewModel.Model, FatherEntity, _exitContent, Window));
		}

		public override void Delete(ContractRowModel model)
		{
		}

		public async Task BuildList(ContractRowModel contractRow = null)
		{
			// Earlier conditions are cleared first so filters from a previous selection don't
			// stack. The base condition keeps order rows of the contract's customer where this
			// contract is either the production or the sales contract.
			OrderRowsViewListViewModel.DefaultWhereExpressions.Clear();
			OrderRowsViewListViewModel.DefaultWhereExpressions.Add(x =>
				x.CustomerId == FatherEntity.CustomerId && (x.ProductionContractId == FatherEntity.Id || x.SalesContractId == FatherEntity.Id));

			if (contractRow != null)
			{
				// The row link to match depends on the contract's reference. If ReferenceId equals
				// the configured sales id, matching uses SalesOrderRowContractRowId; otherwise it
				// uses ProductionOrderRowContractRowId. For example, with the setting at 3 and
				// ReferenceId 3, only sales order rows linked to the selected row remain.
				int salesContractReferenceId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ContractReferences:Sales");

				if (FatherEntity.ReferenceId == salesContractReferenceId)
				{
					OrderRowsViewListViewModel.DefaultWhereExpressions.Add(x => x.SalesOrderRowContractRowId == contractRow.Entity.Id);
				}
				else
				{
					OrderRowsViewListViewModel.DefaultWhereExpressions.Add(x => x.ProductionOrderRowContractRowId == contractRow.Entity.Id);
				}
			}

			await OrderRowsViewListViewModel.BuildList();
		}

		/// <summary>
		/// Callback handed to the Add and Edit panels. Setting ContractRowContent to null also
		/// disposes the panel's DataContext through the property setter.
		/// </summary>
		private async Task _exitContent()
		{
			ContractRowContent = null;
		}

		#endregion
	}
}
