using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ERP.Entities;
using Microsoft.EntityFrameworkCore.Design;
using Fennetix.Common.Core;

namespace ERP.DAL.Core
{
    //this factory design is particularly made for 
    //code first app , factory will be used when use
    //context on design time.
    public class DBFactory : IDesignTimeDbContextFactory<ERPContext>
    {
        /// <summary>
        /// EF Core design-time tools call this when building migrations; the args from the tool are
        /// ignored.
        /// </summary>
        public ERPContext CreateDbContext(string[] args)
        {
            // Empty options set no provider or connection string here.
            return new ERPContext(new DbContextOptions<ERPContext>());
        }
    }
}
