/*
 * Adds a routing detail to a routing's inner list in memory, without saving to the database.
 * SaveAsync appends the entity to the inner list's FatherCollection with the next sequence number
 * and raises a change notification on ModelsList. The machine combo is loaded once, from machines
 * that are not deleted.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;

namespace ERP.Core.ViewModels
{
    public class RoutingDetailAddViewModel : BaseAddViewModel<RoutingDetailModel, RoutingDetail>
    {

        #region Combos

        /// <summary>
        /// Filled on first read and cached for the life of this view model; maps machine Id to
        /// description, so machines changed later only appear in a new instance.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    // The MachineModel is disposed once the block ends; ToDictionary has already
                    // materialized the results by then.
                    using (var entityModel = new MachineModel())
                    {
                        _machineComboItems = entityModel.GetEntities(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Description);    
                    }
                }

                return _machineComboItems;
            }
        }
        #endregion Combos

        public RoutingDetailAddViewModel(IEditableListViewModel<RoutingDetailModel, RoutingDetail> editableListViewModel, RoutingDetailModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public RoutingDetailAddViewModel(BaseInnerEditableListViewModel<RoutingDetailModel, RoutingDetail> innerEditableListViewModel, RoutingDetailModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
         {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save of the same entity from adding it twice or
            // renumbering it.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                // An empty collection starts at 0; otherwise the number is one more than the last
                // item's, so a last item at 4 gives 5. This relies on the last item holding the
                // highest sequence.
                if (SourceInnerEditableListViewModel.FatherCollection.Count == 0)
                {
                    Model.Entity.Sequence = 0;                    
                }
                else
                {
                    Model.Entity.Sequence = SourceInnerEditableListViewModel.FatherCollection.Last().Sequence + 1;
                }
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raised even when nothing was added, so bindings on ModelsList refresh after every
            // save.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

       
    }
}
