/*
 * Defines the search options for the purchase request closing code list. Code and Description are
 * matched as substrings against the shared MixedFilterString. The two Type entries compare the
 * stored integer Type with a PurchaseRequestType value cast to int. The field list is created on
 * the first get and cached in a private field for reuse.
 */
using ERP.Core.UserControls.PurchaseRequestClosingCodes;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.PurchaseRequestClosingCodes
{
	public class PurchaseRequestClosingCodesFilterViewModel : BaseViewFilterViewModel<PurchaseRequestClosingCodeItem>
	{
		private List<FilterableViewField<PurchaseRequestClosingCodeItem>> _filterableFields;
		public override List<FilterableViewField<PurchaseRequestClosingCodeItem>> FilterableFields
		{
			get
			{
				// Caching is safe for MixedFilterString, because the lambdas read it only when a
				// row is tested.
				if (_filterableFields == null)
				{
					// The last two entries share the group name "PurchaseRequestType" and each
					// matches one request kind, cases (Request) or Consumption, so together they offer a
					// choice between the two types.
					_filterableFields = new List<FilterableViewField<PurchaseRequestClosingCodeItem>>
					{
						new FilterableViewField<PurchaseRequestClosingCodeItem>(PurchaseRequestClosingCode => PurchaseRequestClosingCode.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
						new FilterableViewField<PurchaseRequestClosingCodeItem>(PurchaseRequestClosingCode => PurchaseRequestClosingCode.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
						new FilterableViewField<PurchaseRequestClosingCodeItem>(item => item.Type == (int)PurchaseRequestType.Request, App.Resources.GetByKey("Entities.Widget.LogisticWidget.Cases.Label"), false, false, "PurchaseRequestType"),
						new FilterableViewField<PurchaseRequestClosingCodeItem>(item => item.Type == (int)PurchaseRequestType.Consumption, App.Resources.GetByKey("Entities.ProductTransaction.Properties.Consumption.Label"), false, false, "PurchaseRequestType"),
					};
				}
				return _filterableFields;
			}
		}

		/// <summary>
		/// The callback is only forwarded to the base class. InitializeViewModel below adds nothing
		/// of its own.
		/// </summary>
		public PurchaseRequestClosingCodesFilterViewModel(System.Func<System.Threading.Tasks.Task> filter) : base(filter)
		{
		}

		public override void InitializeViewModel()
		{
		}
	}
}
