/*
 * Supplies lookup data for the advanced filter of flute calendar records. It provides machine and
 * flute definition combo lists, each built from non-deleted rows on first read and then cached for
 * the view model's lifetime. It also provides a supplier search list that is created on first
 * access with the current Window. The constructor hands the filter view model to the base
 * constructor.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.FluteCalendars
{
    public class FluteCalendarsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<FluteCalendarModel, FluteCalendar>
    {
        #region Properties

        #region Combo
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems != null)
                {
                    return _machinesComboItems;
                }
                else
                {
                    using MachineModel machineModel = new();
                    // Each entry maps a machine Id to "Code - Description". The query runs once,
                    // because the cached dictionary is never cleared here, so machines added later
                    // stay missing until a new view model is built.
                    _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Code, x.Description }).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);

                    return _machinesComboItems;
                }
            }
        }

        #endregion Combo

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SuppliersSearchListViewModel));
            }
        }

        private Dictionary<int, string> _fluteDefinitionComboItems;
        public Dictionary<int, string> FluteDefinitionComboItems
        {
            get
            {
                if (_fluteDefinitionComboItems != null)
                {
                    return _fluteDefinitionComboItems;
                }
                else
                {
                    using FluteDefinitionModel fluteDefinitionModel = new();
                    // The mapping works the same way as for machines, for example Id 3, Code "B1",
                    // Flute "B" gives {3: "B1 - B"}.
                    _fluteDefinitionComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Code, x.Flute }).ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);

                    return _fluteDefinitionComboItems;
                }
            }
        }


        #endregion Properties

        #region Constructors

        public FluteCalendarsAdvancedFilterViewModel(FluteCalendarsFilterViewModel searchViewModel) : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }

        #endregion Constructors
    }
}
