using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Marks the view model of a custom screen, one shown in the Custom frame with its own layout.
    /// </summary>
    public interface ICustomViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
    }
}
