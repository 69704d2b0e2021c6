/*
 * Manages the machine waste rows of a parent lot directly in its FatherCollection, with no
 * dialogs. Add appends an empty waste row and Delete removes one, and each raises ModelsList so
 * the bound list redraws.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using ERP.Core.Models;
    using ERP.Database;

    public class LotMachineWastesInnerEditableListViewModel : BaseInnerEditableListViewModel<LotMachineWasteModel, LotMachineWaste>
    {
        public LotMachineWastesInnerEditableListViewModel(ObservableCollection<LotMachineWaste> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }

        public override LotMachineWasteModel ModelBuilder(LotMachineWaste entity)
        {
            return new LotMachineWasteModel(entity);
        }

        public override void Add(object param)
        {
            var entity = new LotMachineWaste();
            this.FatherCollection.Add(entity);
            this.NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(LotMachineWasteModel model)
        {
        }

        public override void Delete(LotMachineWasteModel model)
        {
            this.FatherCollection.Remove(model.Entity);

            // A row added here and never attached is only dropped from the collection, since EF's
            // DbSet.Remove throws for detached entities; tracked rows are also removed from the
            // context set.
            if (this.DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                this.DbContext.LotMachineWastes.Remove(model.Entity);
            }

            this.NotifyPropertyChanged("ModelsList");
        }
    }
}
