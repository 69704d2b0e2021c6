/*
 * Maps a scanned SSCC to a pallet SSCC already stored in the database, or returns the input
 * unchanged. It does this only when the active license's company code is one of two values and the
 * scan begins with the prefix that belongs to that code. A slice of the scan is then matched
 * against the ends of stored SSCCs on pallets linked to a production order row.
 */
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers
{
    public class WMSPalletHelper
    {
        public static async Task<string> ParseStrangeSscc(ErpDatabaseContainer dbContext, string sscc)
        {
            if(ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode") == "CUSTA")
            {
                if (sscc.StartsWith("080500000000"))
                {
                    // Takes the five characters after the twelve-character prefix (indexes 12 to
                    // 16), so the scan must be at least 17 characters long or Substring throws.
                    string lookFor = sscc.Substring(12, 5);
                    // Only pallets from production orders of the two listed customer codes are
                    // searched, and the first match wins, so several pallets sharing the same
                    // suffix give an arbitrary one.
                    var found = await dbContext.Pallets.Where(x => x.Sscc.EndsWith(lookFor)).Where(x => x.ProductionOrderRowId != null).Where(x => x.ProductionOrderRow.Order.Customer.Code == "C01101" || x.ProductionOrderRow.Order.Customer.Code == "C01608").Select(x => x.Sscc).FirstOrDefaultAsync();
                    if (!String.IsNullOrEmpty(found))
                    {
                        return found;
                    }
                }
            }

            if (ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode") == "CUSTB")
            {
                if (sscc.StartsWith("805772959"))
                {
                    // For an 18-character scan this takes indexes 9 to 16, so the final character
                    // is left out of the suffix match.
                    string lookFor = sscc.Substring(sscc.Length - 9, 8);
                    var found = await dbContext.Pallets.Where(x => x.Sscc.EndsWith(lookFor)).Where(x => x.ProductionOrderRowId != null).Select(x => x.Sscc).FirstOrDefaultAsync();

                    if (!String.IsNullOrEmpty(found))
                    {
                        return found;
                    }
                }
            }


            return sscc;
        }
    }
}
