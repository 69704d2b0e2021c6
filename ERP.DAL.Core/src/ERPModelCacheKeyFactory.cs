/*
 * Makes EF Core cache a separate model for each ModelForLocalPOS value of ERPContext; other
 * contexts share one model per type.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace ERP.DAL.Core
{
    public class ERPModelCacheKeyFactory : IModelCacheKeyFactory
    {
        public object Create(DbContext context, bool designTime)
        {
            if (context is ERPContext erpContext)
            {
                return (context.GetType(), erpContext.ModelForLocalPOS);
            }

            return context.GetType();
        }
    }
}
