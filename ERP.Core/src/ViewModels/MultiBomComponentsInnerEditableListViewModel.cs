using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The components of a multi-BOM of one type (processed paper or accessories): both lists of
    /// the multi-BOM screens share the multi-BOM's MultiBomComponents and each shows the
    /// components of its own type.
    /// </summary>
    public class MultiBomComponentsInnerEditableListViewModel : BaseInnerEditableListViewModel<MultiBomComponentModel, MultiBomComponent>
    {
        public MultiBomComponentsInnerEditableListViewModel(MultiBomModel fatherModel, ObservableCollection<MultiBomComponent> fatherCollection,
            ErpDatabaseContainer dbContext, MultiBomComponentType componentType)
            : base(fatherCollection, dbContext, x => !x.IsDeleted && x.Type == componentType)
        {
            FatherModel = fatherModel;
            ComponentType = componentType;
        }

        public MultiBomModel FatherModel { get; set; }

        /// <summary>
        /// The type of the components listed, given to the ones added here.
        /// </summary>
        public MultiBomComponentType ComponentType { get; }

        public override MultiBomComponentModel ModelBuilder(MultiBomComponent entity)
        {
            return new MultiBomComponentModel(entity);
        }

        public override void Add(object param)
        {
            FatherCollection.Add(new MultiBomComponent { Type = ComponentType });
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(MultiBomComponentModel model)
        {
        }

        /// <summary>
        /// A component the context does not track just leaves the collection; a tracked one is
        /// removed from the context too, as the multi-BOM's assemblies are.
        /// </summary>
        public override void Delete(MultiBomComponentModel model)
        {
            FatherCollection.Remove(model.Entity);
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                DbContext.MultiBomComponents.Remove(model.Entity);
            NotifyPropertyChanged(nameof(ModelsList));
        }
    }
}
