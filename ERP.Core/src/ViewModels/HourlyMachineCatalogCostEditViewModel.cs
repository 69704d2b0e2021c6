/*
 * Edits one hourly machine catalog cost inside its parent catalog's inner list. It offers two
 * lazily loaded choice lists: cost types and the processings of the catalog's machine. It works
 * only on the parent's FatherCollection and shared DbContext. Saving appends the entity if it is
 * missing, deleting removes it and drops tracked rows from the context set, and both raise
 * ModelsList so the bound list redraws.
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
    public class HourlyMachineCatalogCostEditViewModel : BaseEditViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost>
    {
        private Dictionary<int, string> _costsComboItems = null;
        private Dictionary<int, string> _machineProcessingsComboItems = null;

        public Dictionary<int, string> CostsComboItems
        {
            get
            {
                // Loaded once and then reused; labels are the stored Name values, not resource
                // lookups.
                if(this._costsComboItems is null)
                {
                    using (var itemModel = new ComboBoxItemModel())
                    {
                        var items = itemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts", new List<string> { "ComboBox" });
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
                        // The source must be an
                        // HourlyMachineCatalogCostsInnerEditableListViewModel; with any other
                        // source the as cast yields null and this line throws a
                        // NullReferenceException.
                        int machineId = (this.SourceInnerEditableListViewModel as HourlyMachineCatalogCostsInnerEditableListViewModel).MachineCatalog.MachineId;
                        // Only non-deleted processings of that machine are offered; the dictionary
                        // is cached, so a later change of MachineId is not reflected here.
                        this._machineProcessingsComboItems = machineProcessingModel
                            .GetEntities(x => !x.IsDeleted && x.MachineId == machineId)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._machineProcessingsComboItems;
            }
        }

        public HourlyMachineCatalogCostEditViewModel(IEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost> editableListViewModel, HourlyMachineCatalogCostModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }

        public HourlyMachineCatalogCostEditViewModel(BaseInnerEditableListViewModel<HourlyMachineCatalogCostModel, HourlyMachineCatalogCost> innerEditableListViewModel, HourlyMachineCatalogCostModel entityModel)
            : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(
                () => this.CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a row that is already listed from being added a second
            // time.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // The result is true in every case; persisting is left to whoever saves the shared
            // DbContext.
            return true;
        }

        public override void Delete()
        {
           this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // EF's DbSet.Remove throws for a detached entity, so a row that was never attached is
            // only dropped from the collection, while tracked rows are also removed from the
            // context set.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.HourlyMachineCatalogCosts.Remove(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
