/*
 * Supplies combo-box data for the hourly machine final cost advanced filter: machines keyed by id,
 * and months keyed by their number. Both dictionaries are built on first read and cached for the
 * life of the instance, so later data or culture changes are not picked up.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ERP.Core.ViewModels.HourlyMachineFinalCosts
{
    public class HourlyMachineFinalCostsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<HourlyMachineFinalCostItem>
    {
        #region Fields
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _monthsComboItems;
        #endregion Fields

        #region Properties

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // Loads only machines whose IsDeleted is false and shows each as "Code -
                    // Description". The model is disposed as soon as the query finishes.
                    // ToDictionary throws if two machines share an id.
                    using (var machineModel = new MachineModel())
                        _machinesComboItems = machineModel.GetEntities(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _machinesComboItems;
            }
        }

        public Dictionary<int, string> MonthsComboItems
        {
            get
            {
                if (_monthsComboItems == null)
                {
                    // MonthNames is a 13-element array, and Take(12) keeps only the first twelve.
                    // The names come from the culture that is current at the first read.
                    var monthNames = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Take(12).ToList();
                    _monthsComboItems = new Dictionary<int, string>();
                    foreach (var month in monthNames)
                    {
                        // The key is the name's position plus one, so the first name maps to 1 and
                        // the twelfth to 12. IndexOf returns the first match, so two identical
                        // names would produce the same key, and Add would throw.
                        _monthsComboItems.Add(monthNames.IndexOf(month) + 1, month);
                    }
                }

                return _monthsComboItems;
            }
        }
        #endregion Properties

        #region Constructors
        public HourlyMachineFinalCostsViewAdvancedFilterViewModel(HourlyMachineFinalCostsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {            
        }
        #endregion Constructors
    }
}
