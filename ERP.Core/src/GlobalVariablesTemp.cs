/*
 * Holds one process-wide connection string in a static property that any code can set or read.
 */
using Fennetix.Common.Data.Core;
using Fennetix.Common.Serialization;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;

namespace ERP.Core
{
    public class GlobalVariablesTemp
    {
        public static string ConnectionString { get; set; }
    }
}
