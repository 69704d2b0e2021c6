/*
 * Drives the advanced filter for interventions with three lookup lists and three selected ids.
 * Each list maps id to display text. It is loaded from its model on first read and cached until
 * its field is reset. The selected ids are not stored here; they are read from and written to the
 * search view model's filter entity. Choosing a machine clears the chosen section and drops the
 * cached section list, so the section combo is rebuilt for the new machine.
 */
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable

namespace ERP.Core.ViewModels
{
    public class InterventionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<InterventionModel, ERP.Database.Intervention>
    {
        /// <summary>
        /// Null means not yet loaded; each getter fills its field on first read.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _machineSectionsComboItems;
        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var MachineModel = new MachineModel())
                    {
                        // Only machines not marked deleted, shown as code and description joined
                        // by " - ", so id 4 with code M1 and description Press becomes 4 → "M1 -
                        // Press". ToDictionary throws if two rows share an id.
                        _machinesComboItems = MachineModel.GetEntities(filter: x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }
        public bool IsMachineSectionsComboEnabled => !SearchViewModel.FilterModel.Entity.MachineId.IsNullOrZero();

        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (var MachineSectionModel = new MachineSectionModel())
                    {
                        // The filter reads MachineId when the query runs, so the cached list
                        // belongs to the machine chosen at first read until the MachineId setter
                        // resets it. A null section name shows as an empty string.
                        _machineSectionsComboItems = MachineSectionModel.GetEntities(filter: x => x.MachineId == MachineId && !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Name ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineSectionsComboItems;
            }
        }


        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var UserModel = new UserModel())
                    {
                            _userComboItems = UserModel.GetEntities(x => !x.isDeleted, new List<string>(){ "Role" }).Select(x => new KeyValuePair<int, string>(x.Id, x.Username ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }

        public int? MachineId
        {
            get { return SearchViewModel.FilterModel.Entity.MachineId; }
            set
            {
                SearchViewModel.FilterModel.Entity.MachineId = value;
                // A section of the old machine is not in the new machine's list, so the choice is
                // cleared before that list is rebuilt.
                SearchViewModel.FilterModel.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                // Dropping the cache and then notifying makes a bound combo call the getter again,
                // which queries sections for the new machine.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }

        public int? MachineSectionId
        {
            get { return SearchViewModel.FilterModel.Entity.MachineSectionId; }
            set
            {
                SearchViewModel.FilterModel.Entity.MachineSectionId = value;
                NotifyPropertyChanged(nameof(MachineSectionId));
            }
        }

        public int? UserId
        {
            get { return SearchViewModel.FilterModel.Entity.UserId; }
            set
            {
                SearchViewModel.FilterModel.Entity.UserId = value;
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        public InterventionsAdvancedFilterViewModel( BaseFilterViewModel<InterventionModel, ERP.Database.Intervention> searchViewModel ) : base( searchViewModel )
        {

        }
        /// <summary>
        /// Left empty, so a culture change rebuilds none of the cached lists.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
