/*
 * Backs the dialog that adds a plant to a supplier's plant list held by a parent inner list. The
 * pallet-service choices and the geographic search list are built on first read and then cached in
 * fields. Saving gives the plant a code from the plants counter when its code is empty or still
 * the "######" placeholder. It then copies that code to the external code if that is empty, adds
 * the entity to the parent's collection and tells the parent list to refresh. Cancelling does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.DynaSync;


namespace ERP.Core.ViewModels
{
    public class SupplierPlantAddViewModel : BaseAddViewModel<SupplierPlantModel, SupplierPlant>
    {
        private Dictionary<int, string> _palletServicesComboItems;
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                // Built once per view model: keys are the ids of undeleted items of the
                // "PalletServices" combo box, values are their names resolved through
                // NameResourceKey in the language current at first read.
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
                // Created on first read with the plant's CityId at that moment; a later change to
                // CityId does not rebuild it, because the cached instance is returned.
                if (_geographicsSearchListViewModel == null)
                {
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.Plant.CityId, Window);
                }

                return _geographicsSearchListViewModel;
            }
            set => _geographicsSearchListViewModel = value;
        }

        public SupplierPlantAddViewModel(IEditableListViewModel<SupplierPlantModel, SupplierPlant > editableListViewModel, SupplierPlantModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public SupplierPlantAddViewModel(BaseInnerEditableListViewModel<SupplierPlantModel, SupplierPlant> innerEditableListViewModel, SupplierPlantModel entityModel): base(innerEditableListViewModel, entityModel)
        {
            
        }

        public override async Task CancelAsync()
        {
            // nada!
        }

        public override async Task<bool> SaveAsync()
        {
            // "######" is the placeholder the parent list's Add puts on new plants, so a new plant
            // gets a generated code unless the user typed one.
            if (string.IsNullOrEmpty(Model.Entity.Plant.Code) || Model.Entity.Plant.Code == "######")
            {
                using (var context = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The "Plants" row's id selects which counter to use; FirstOrDefault gives 0
                    // when no such table row exists.
                    var sic = context.Tables.Include("TableFields").Where(x => x.Name == "Plants").Select(x => x.Id).FirstOrDefault();
                    var counter = CountersViewModel.GetCounter(sic, context);
                    Model.Entity.Plant.Code = counter.GetNextAvailableCode();
                    // SaveChanges runs on this short-lived context, which holds the counter, and
                    // comes before the DynaSync call so the sync reads the stored state.
                    context.SaveChanges();
                    DynaSyncUtils.SyncCounter(counter.CounterTable, counter.Entity.Id);
                }
            }

            // Runs after code generation, so a freshly generated code is also copied as the
            // external code.
            if (string.IsNullOrEmpty(Model.Entity.Plant.ExternalCode))
            {
                Model.Entity.Plant.ExternalCode = Model.Entity.Plant.Code;
            }

            // The Contains check keeps a second save of the same dialog from adding the entity
            // twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }
    }
}
