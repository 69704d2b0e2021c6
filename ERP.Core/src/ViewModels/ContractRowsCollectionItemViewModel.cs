/*
 * Wraps one ContractRowModel for display in a contract-row list. It exposes the row's product id,
 * a checked flag held only in this view model, and whether the row may be converted to an order.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels
{
	public class ContractRowsCollectionItemViewModel : BaseCollectionItemViewModel<ContractRowModel, ContractRow>
	{
		#region Properties

		public int ProductId
		{
			// Reads and writes go straight to the underlying ContractRow entity, so a change here
			// is a change to the entity itself.
			get => Model.Entity.ProductId;
			set
			{
				Model.Entity.ProductId = value;

				NotifyPropertyChanged("ProductId");
			}
		}

		private bool _isChecked;

		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				_isChecked = value;
				NotifyPropertyChanged("IsChecked");
			}
		}

		/// <summary>
		/// Only rows that are already saved (entity not new) can be converted. The value is
		/// computed on each read and raises no change notification.
		/// </summary>
		public bool CanConvertToOrder => !Model.Entity.IsNew;

		#endregion

		#region Constructors

		public ContractRowsCollectionItemViewModel(ContractRowModel model, DynaWindow window, ErpDatabaseContainer dbContext,
			ContractRowsInnerEditableListViewModel carriersDriversInnerEditableListViewModel) : base(
				model, window, dbContext, carriersDriversInnerEditableListViewModel)
		{
			Model = model;
		}
		#endregion
	}
}
