/*
 * Gets a column's ordinal from a data record, or -1 when GetOrdinal throws for any reason.
 */
using System.Data;

namespace ERP.Core.ViewModels.DynaReports
{
    public static class IDataRecordExtensions
    {
        public static int TryGetOrdinal(this IDataRecord dataRecord, string databaseName)
        {
            try
            {
                return dataRecord.GetOrdinal(databaseName);
            }
            catch
            {
                return -1;
            }
        }
    }
}
