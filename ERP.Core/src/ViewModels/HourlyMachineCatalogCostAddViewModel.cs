/*
 * Backs a dialog that creates an hourly machine catalogue cost line. Two lazily cached
 * dictionaries feed the cost and machine-processing combo boxes. SaveAsync hands the entity to the
 * parent inner list and notifies it, with no database write here. The processing list takes its
 * machine id from the parent list's catalogue, so that parent must be the hourly catalogue list
 * type.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add dialog for an hourly machine catalogue cost line; saving only places the new entity in
    /// the parent's collection.
    /// </summary>
    public class HourlyMachineCatalogCostAddViewModel : BaseAddViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost>
    {
        /// <summary>
        /// Stays null until the matching property is first read, then the same dictionary is
        /// returned for the rest of the dialog.
        /// </summary>
        private Dictionary<int, string> _costsComboItems = null;
        private Dictionary<int, string> _machineProcessingsComboItems = null;

        public Dictionary<int, string> CostsComboItems
        {
            get
            {
                // Loaded once per dialog and cached; labels use the raw cost item names.
                if(this._costsComboItems is null)
                {
                    using (var itemModel = new ComboBoxItemModel())
                    {
                        var items = itemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string> { "ComboBox" });
                        // Keyed by item id and labelled with the raw Name, with no localized
                        // resource lookup.
                        this._costsComboItems = items
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return this._costsComboItems;
            }
        }

        public Dictionary<int, string> MachineProcessingsComboItems
        {
            get 
            {
                if(this._machineProcessingsComboItems is null)
                {
                    using (var machineProcessingModel = new MachineProcessingModel())
                    {
                        // The source list must be an
                        // HourlyMachineCatalogCostsInnerEditableListViewModel, or this read throws
                        // a null reference.
                        int machineId = (this.SourceInnerEditableListViewModel as HourlyMachineCatalogCostsInnerEditableListViewModel).MachineCatalog.MachineId;
                        // Only undeleted processings of the catalogue's machine are offered, keyed
                        // by id and labelled by description alone.
                        this._machineProcessingsComboItems = machineProcessingModel
                            .GetEntities(x => !x.IsDeleted && x.MachineId == machineId)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._machineProcessingsComboItems;
            }
        }


        public HourlyMachineCatalogCostAddViewModel(IEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost> editableListViewModel, HourlyMachineCatalogCostModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public HourlyMachineCatalogCostAddViewModel(BaseInnerEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost> innerEditableListViewModel, HourlyMachineCatalogCostModel entityModel)
            : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Closes the dialog on the UI thread only. Nothing is added to the parent collection, so a
        /// cancelled line never appears in the list.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(
                () => this.CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // Saving twice from the same dialog does not duplicate the line.
            if(!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            // The list redraws only after this notification.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // Reports success unconditionally, because adding to the in-memory collection is the
            // whole save.
            return true;
        }
    }
}
