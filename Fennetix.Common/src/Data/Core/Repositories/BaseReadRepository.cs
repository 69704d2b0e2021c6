namespace Fennetix.Common.Data.Core.Repositories
{
    /// <summary>
    /// A repository that only reads, through the unit of work it is given.
    /// </summary>
    public interface IBaseReadRepository<T> where T : class
    {
    }

    public abstract class BaseReadRepository<T> : IBaseReadRepository<T> where T : class
    {
        protected BaseReadRepository(IUnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
        }

        protected IUnitOfWork UnitOfWork { get; }
    }
}
