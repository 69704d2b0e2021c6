/*
 * Holds the criteria for the material pickings list and turns them into predicates tested against
 * each MaterialPickingItem. The criteria are a text search on the order number, a quality, a first
 * machine and a production date range. The predicate list is built once, but its lambdas read the
 * properties each time they are evaluated, so a changed criterion applies on the next filtering
 * run. The date setters keep the range ordered, and CleanUpProperties sets every criterion back to
 * null.
 */
using ERP.Core.Properties;
using ERP.Core.UserControls.MaterialPickings;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.MaterialPickings
{
	public class MaterialPickingsViewFilterViewModel : BaseViewFilterViewModel<MaterialPickingItem>
	{
		private List<FilterableViewField<MaterialPickingItem>> _filterableFields;
		public override List<FilterableViewField<MaterialPickingItem>> FilterableFields
		{
			get
			{
				// The text search runs only for a non-empty string. The two id predicates let
				// every row through while their id is null, so a cleared combo means no
				// restriction.
				return _filterableFields ?? (_filterableFields = new List<FilterableViewField<MaterialPickingItem>>
				{
					new FilterableViewField<MaterialPickingItem>(
						shouldRun: () => !string.IsNullOrEmpty(MixedFilterString),
						predicate: x => x.OrderDocumentNumber.Contains(MixedFilterString),
						fieldDisplayName: Resources.Entities_Order_Properties_DocumentNumber_Label),

					new FilterableViewField<MaterialPickingItem>(
						predicate: x => (x.QualityId == QualityId && QualityId != null) || QualityId == null,
						fieldDisplayName: Resources.Entities_Product_Properties_Quality_Label,
						isAdvanced: true),

					new FilterableViewField<MaterialPickingItem>(
						predicate: x => (x.FirstMachineId == FirstMachineId && FirstMachineId != null) || FirstMachineId == null,
						fieldDisplayName: Resources.Entities_ProductTransaction_Properties_Machine_Label,
						isAdvanced: true),

					new FilterableViewField<MaterialPickingItem>(
						shouldRun: () => StartDate != null,
						predicate: x => x.ProductionDate >= StartDate,
						fieldDisplayName: Resources.Entities_Default_Properties_From_Label,
						isAdvanced: true),

					new FilterableViewField<MaterialPickingItem>(
						shouldRun: () => EndDate != null,
						predicate: x => x.ProductionDate <= EndDate,
						fieldDisplayName: Resources.Entities_Default_Properties_To_Label,
						isAdvanced: true),
				});
			}
		}

		public MaterialPickingsViewFilterViewModel(Func<Task> filter) : base(filter)
		{

		}

		private UserControl _advancedFilter;
		public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter = new MaterialPickingsViewAdvancedFilter(this));

		private DateTime? _startDate;
		public DateTime? StartDate
		{
			get => _startDate;
			set
			{
				// A start later than the current end is not kept; StartDate is cleared instead.
				// For example, with EndDate on day 10 of a month, setting StartDate to day 12 of
				// that month leaves StartDate null.
				if (EndDate == null || value <= EndDate)
				{
					_startDate = value;
				}
				else
				{
					_startDate = null;
				}
				NotifyPropertyChanged("StartDate");
			}
		}

		private DateTime? _endDate;
		public DateTime? EndDate
		{
			get => _endDate;
			set
			{
				// This mirrors the StartDate rule: an end earlier than the start clears EndDate,
				// so the range is never stored inverted.
				if (StartDate == null || value >= StartDate)
				{
					_endDate = value;
                }
				else
                {
					_endDate = null;
				}
				NotifyPropertyChanged("EndDate");
			}
		}

		private int? _qualityId;
		public int? QualityId
		{
			get => _qualityId;
			set
			{
				_qualityId = value;
				NotifyPropertyChanged("QualityId");
			}
		}

		private int? _firstMachineId;
		public int? FirstMachineId
		{
			get => _firstMachineId;
			set
			{
				_firstMachineId = value;
				NotifyPropertyChanged("FirstMachineId");
			}
		}

		public override void InitializeViewModel()
		{

		}

		public override void CleanUpProperties()
		{
			base.CleanUpProperties();
			// Resetting StartDate before EndDate works with either setter, because a null value
			// fails the range comparison and falls into the branch that stores null anyway.
			StartDate = default;
			EndDate = default;
			FirstMachineId = default;
			QualityId = default;
		}
	}
}
