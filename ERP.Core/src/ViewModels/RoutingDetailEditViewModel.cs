/*
 * Edits or removes a routing detail held in an inner list's FatherCollection. SaveAsync only makes
 * sure the entity is in that collection and raises a ModelsList notification. Delete takes the
 * entity out of the collection and, if it was already stored, also removes it from the inner
 * list's DbContext RoutingDetails set. The machine combo is loaded once, from machines that are
 * not deleted.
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
    public class RoutingDetailEditViewModel : BaseEditViewModel<RoutingDetailModel, RoutingDetail>
    {

        #region Combos

        /// <summary>
        /// Cached after the first read; maps machine Id to description.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (var entityModel = new MachineModel())
                    {
                        _machineComboItems = entityModel.GetEntities(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machineComboItems;
            }
        }
        #endregion Combos

        public RoutingDetailEditViewModel(IEditableListViewModel<RoutingDetailModel, RoutingDetail> editableListViewModel, RoutingDetailModel model) : base(editableListViewModel, model)
        {
        }

        public RoutingDetailEditViewModel(BaseInnerEditableListViewModel<RoutingDetailModel, RoutingDetail> innerEditableListViewModel, RoutingDetailModel model) : base(innerEditableListViewModel, model)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The entity is added only when missing, so an existing row keeps its place and its
            // sequence.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }


        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override void Delete()
        {
            // Taken out of the collection first, so the row leaves the view whether or not it was
            // ever stored.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // New entities were never stored, so only stored ones are removed from the DbSet; that
            // removal takes effect when the shared context saves.
            if (!Model.Entity.IsNew)
                SourceInnerEditableListViewModel.DbContext.RoutingDetails.Remove(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
