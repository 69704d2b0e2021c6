/*
 * Editable list of supplier plants that works on a collection passed in by the parent and on the
 * given database context. Add opens the add dialog on a new SupplierPlant whose Plant code is the
 * "######" placeholder; the add view model replaces it with a counter code when saved. Edit opens
 * the edit dialog on the chosen model. Delete here has an empty body.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.UserControls.SuppliersPlants;
using System.Collections.ObjectModel;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    public class SuppliersPlantsInnerEditableListViewModel : BaseInnerEditableListViewModel<SupplierPlantModel, SupplierPlant>
    {
        public SuppliersPlantsInnerEditableListViewModel(ObservableCollection<SupplierPlant> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override SupplierPlantModel ModelBuilder(SupplierPlant entity)
        {
            return new SupplierPlantModel(entity);
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindowDialog(new AddWindow(new SupplierPlantAdd(this, new SupplierPlantModel(new SupplierPlant(){Plant=new Plant(){Code= "######" }}))), this.Window, "Plants.PlantAdd.Title.Label");
        }

        public override void Edit(SupplierPlantModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new SupplierPlantEdit(this, model)), this.Window, "Plants.PlantEdit.Title.Label");
        }

        public override void Delete(SupplierPlantModel model)
        {
        }

        #region IDispose

        /// <summary>
        /// Set once the first Dispose call has run; it does not stop base.Dispose from running on
        /// each call.
        /// </summary>
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
    }
}
