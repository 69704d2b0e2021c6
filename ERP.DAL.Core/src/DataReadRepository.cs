/*
 * Concrete read repository whose constructor hands the unit of work to its base class.
 */
namespace ERP.DAL.Core;

public class DataReadRepository<T> : BaseReadRepository<T>, IDataReadRepository<T>
        where T : class
{
    public DataReadRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
    {
    }
}
