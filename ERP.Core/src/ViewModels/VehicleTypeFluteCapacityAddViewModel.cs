/*
 * Backs the dialog that adds a vehicle type flute capacity to a parent list's collection. It
 * offers flute definitions as combo items. Save puts the entity into the parent collection without
 * a database write, and cancel only closes the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FluteDefinitions;
using ERP.Core.UserControls.VehicleTypeFluteCapacities;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class VehicleTypeFluteCapacityAddViewModel : BaseAddViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity>
    {
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // The items are built once on first read and cached. Definitions changed later
                // appear only in a new view model.
                if (this._fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionsViewModel = new FluteDefinitionModel())
                    {                        
                        // Only definitions not marked deleted are kept, keyed by Id, with the text
                        // "Code - Flute". For example, Id 4, Code "A" and Flute "B" give the entry
                        // 4 → "A - B". ToDictionary throws if two definitions share an Id. The
                        // model is disposed once the query finishes.
                        this._fluteDefinitionsComboItems = fluteDefinitionsViewModel.GetEntities(
                           x => !x.IsDeleted
                       ).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Flute }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._fluteDefinitionsComboItems;
            }
        }

        public VehicleTypeFluteCapacityAddViewModel(BaseInnerEditableListViewModel<VehicleTypeFluteCapacityModel, VehicleTypeFluteCapacity> editableListViewModel, VehicleTypeFluteCapacityModel entityModel) : base(editableListViewModel, entityModel)
        {
            
        }

        public override async Task<bool> SaveAsync()
        {
            // The entity is added only when absent, so repeated saves do not duplicate it.
            // ModelsList is then re-notified so the list refreshes.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override async Task CancelAsync()
        {
            // Closing goes through the application dispatcher, so it works even when CancelAsync
            // is called from another thread. The parent collection is left untouched.
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.CloseDialog();
            });
        }
    }
}
