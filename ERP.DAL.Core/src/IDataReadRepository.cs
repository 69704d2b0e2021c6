/*
 * Adds no members; it only narrows the base read contract to reference types.
 */
namespace ERP.DAL.Core;

public interface IDataReadRepository<T> : IBaseReadRepository<T>
        where T : class
{

}
