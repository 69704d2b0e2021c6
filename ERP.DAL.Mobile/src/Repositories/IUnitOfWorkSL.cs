using Fennetix.Common.Data.Core.Repositories;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Unit of work over the device's SQLite database (implemented by UnitOfWorkSL).
    /// </summary>
    public interface IUnitOfWorkSL : IUnitOfWork
    {
    }
}
