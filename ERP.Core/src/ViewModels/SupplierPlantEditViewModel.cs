/*
 * Backs the dialog that edits a plant already in a supplier's plant list. It builds the same
 * cached pallet-service lookup and geographic search list as the add dialog. Saving writes
 * nothing; it only tells the parent inner list to refresh its models. Cancelling reloads a stored
 * row and its plant through App.DatabaseContext. Deleting takes the row out of the parent
 * collection and, when the parent's context still tracks it, out of the SuppliersPlants set. Only
 * the constructor that takes a database context runs InitializeViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class SupplierPlantEditViewModel : BaseEditViewModel<SupplierPlantModel, SupplierPlant>
    {
        private Dictionary<int, string> _palletServicesComboItems;

        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServicesComboItems == null)
                {
                    using (var n = new ComboBoxItemModel())
                    {
                        var query = n.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PalletServices", new List<string> { "ComboBox" });
                        _palletServicesComboItems = query.Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _palletServicesComboItems;
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.Plant.CityId, Window);
                }

                return _geographicsSearchListViewModel;
            }
            set => _geographicsSearchListViewModel = value;
        }

        public SupplierPlantEditViewModel(IEditableListViewModel<SupplierPlantModel, SupplierPlant> editableListViewModel, SupplierPlantModel model) : base(editableListViewModel, model)
        {
            // Set only on this constructor path; the constructor for an inner list leaves
            // canDuplicate as the base sets it.
            canDuplicate = false;
        }

        public SupplierPlantEditViewModel(BaseInnerEditableListViewModel<SupplierPlantModel, SupplierPlant> innerEditableListViewModel, SupplierPlantModel model, ERP.Database.ErpDatabaseContainer dbContext) : base(innerEditableListViewModel, model, dbContext)
        {
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
            // A new row has no stored values to reload. For a stored row, both the link entity and
            // its Plant are reloaded, because the dialog edits fields on both.
            if (!Model.Entity.IsNew)
            {
                await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
                await App.DatabaseContext.Entry(Model.Entity.Plant).ReloadAsync();
            }
        }

        public override void Delete()
        {
            // Taking the row out of the parent collection first drops it from the list the parent
            // shows.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.SuppliersPlants.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        /// <summary>
        /// Left empty, so a culture change raises no notification here and the cached
        /// pallet-service names keep the language they were read in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
