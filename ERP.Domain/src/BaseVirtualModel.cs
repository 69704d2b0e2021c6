using ERP.Database;

namespace ERP.Domain
{
    /// <summary>
    /// Base of the models of an entity kept in memory, with no table of its own (an e-mail being
    /// written, a letter, an order's row as the order lists show it): what BaseModel gives a
    /// model (the entity, its notifications, validation and errors), its reading and writing
    /// left unused.
    /// </summary>
    public class BaseVirtualModel<EntityClass, TableEntityClass> : BaseModel<EntityClass, TableEntityClass>
        where EntityClass : BaseEntity
        where TableEntityClass : IGenericTable<ITableField>
    {
        public BaseVirtualModel()
        {
        }

        public BaseVirtualModel(EntityClass entity) : base(entity)
        {
        }
    }
}
