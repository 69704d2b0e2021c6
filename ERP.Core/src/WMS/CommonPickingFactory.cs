/*
 * Builds a CommonPicking from a unit of work, dateUntilStock, the picking document and the user,
 * and attaches the optional progress callback.
 */
using ERP.DAL.Repositories;
using ERP.Entities;

namespace ERP.Core.WMS
{
    public class CommonPickingFactory
    {
        public CommonPicking Create(UnitOfWorkEF UoW, DateTime dateUntilStock, documento documentoPick, String CreateByUser, Action<String> notifyProgress = null)
        {
            return new CommonPicking(UoW, dateUntilStock, documentoPick, CreateByUser)
            {
                NotifyProgress = notifyProgress
            };
        }
    }
}
