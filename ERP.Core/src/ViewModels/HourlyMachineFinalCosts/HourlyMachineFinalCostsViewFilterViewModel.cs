/*
 * Holds the filter state for the hourly machine final cost view. It offers text fields on machine
 * code and description, plus nullable machine, year and month selections. The list of filterable
 * fields and the advanced-filter control are created on first read and then cached. The predicates
 * read MixedFilterString, MachineId, Year and Month at evaluation time, so a changed property
 * takes effect on the next filtering pass without the list being rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.HourlyMachineFinalCosts;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.HourlyMachineFinalCosts
{
    public class HourlyMachineFinalCostsViewFilterViewModel : BaseViewFilterViewModel<HourlyMachineFinalCostItem>
    {
        #region Fields
        private List<FilterableViewField<HourlyMachineFinalCostItem>> _filterableFields;
        private UserControl _advancedFilter;
        #endregion Fields

        #region Properties
        public override List<FilterableViewField<HourlyMachineFinalCostItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The machine field compares the item's own Id with MachineId, and a null
                    // MachineId matches every item. The year and month conditions are tested
                    // independently across all by-year entries. For example, an item with year X
                    // containing month 3 and year Y without it still passes when Year is Y and
                    // Month is 3. The last three fields pass true as their third argument.
                    _filterableFields = new List<FilterableViewField<HourlyMachineFinalCostItem>>
                    {
                        new FilterableViewField<HourlyMachineFinalCostItem>(x => x.MachineCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<HourlyMachineFinalCostItem>(x => x.MachineDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<HourlyMachineFinalCostItem>(x => (x.Id == MachineId || MachineId == null) , App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"), true),
                        new FilterableViewField<HourlyMachineFinalCostItem>(x => (x.HourlyMachineFinalCostByYearItems.Any(y => y.Year == Year.Value) || Year == null), App.Resources.GetByKey("MonthlyValues.MonthlyValue.Year.Label"), true),
                        new FilterableViewField<HourlyMachineFinalCostItem>(x => (x.HourlyMachineFinalCostByYearItems.Any(y => y.HourlyMachineFinalCostByMonthItems.Any(z => z.Month == Month.Value)) || Month == null), App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label"), true),
                    };
                }

                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created once and given this instance, so the control works on the same
                // MachineId, Year and Month values.
                if (_advancedFilter == null)
                    _advancedFilter = new HourlyMachineFinalCostsViewAdvancedFilter(this);

                return _advancedFilter;
            }
        }

        private int? _machineId;
        public int? MachineId
        {
            get { return _machineId; }
            // The setter raises the notification even when the value has not changed, and it does
            // not start filtering by itself.
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }

        private int? _year;
        public int? Year
        {
            get { return _year; }
            // Same pattern as MachineId: it stores the value and notifies, with no filtering
            // triggered.
            set
            {
                _year = value;
                NotifyPropertyChanged("Year");
            }
        }

        private int? _month;
        public int? Month
        {
            get { return _month; }
            // Same pattern: it stores the value and notifies; the month predicate reads it on the
            // next pass.
            set
            {
                _month = value;
                NotifyPropertyChanged("Month");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The filter callback goes to the base class; nothing else is set up here.
        /// </summary>
        public HourlyMachineFinalCostsViewFilterViewModel(System.Func<Task> filter) : base(filter)
        {
        }

        #endregion Constructors

        #region Methods
        
        /// <summary>
        /// Empty, because FilterableFields and AdvancedFilter build themselves on demand.
        /// </summary>
        public override void InitializeViewModel()
        {            
        }

        #endregion Methods
    }
}
