/*
 * Wraps one product group, loaded by id, as a selectable row. Every change to IsSelected runs a
 * callback from the owner before it raises its own change notification.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
namespace ERP.Core.ViewModels.ProductCategories
{
	public class ProductGroupsItems : BaseViewModel
	{
		public ProductGroup ProductGroup { get; set; }
		/// <summary>
		/// Renders the group as "(Code) Description". For code A1 and description Alpha, it gives
		/// "(A1) Alpha".
		/// </summary>
		public string FormattedCodeAndDescription => $"({ProductGroup.Code}) {ProductGroup.Description}";

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				// Runs on every set, even when the value does not change. The owner can then
				// refresh anything derived from the selection before IsSelected itself notifies.
				UpdateAction();
				NotifyPropertyChanged(nameof(IsSelected));
			}
		}
		public Action UpdateAction { get; set; }

		public ProductGroupsItems(int id, Action updateAction) : base(false)
		{
			// Loads the group without change tracking and skips deleted rows. FirstOrDefault
			// leaves ProductGroup null when no non-deleted group has this id.
			ProductGroup = DbContext.ProductGroups.Where(x => !x.IsDeleted && x.Id == id).AsNoTracking().FirstOrDefault();
			UpdateAction = updateAction;
		}
	}
}
