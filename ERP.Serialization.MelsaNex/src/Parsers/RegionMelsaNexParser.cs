/*
 * Translates regions between Region and RegionObjectModel and resolves a received region to a
 * database key. Decode and Encode copy code and name and hand the country to
 * CountryMelsaNexParser. The province parser calls GetId when it inserts a province, and GetId in
 * turn resolves the country before inserting a missing region.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class RegionMelsaNexParser : BaseMelsaNexParser
    {
        public static Region Decode(RegionObjectModel RegionObjectModel)
        {
            if (RegionObjectModel == null) return null;
            return new Region
            {
                Code = RegionObjectModel.code,
                Name = RegionObjectModel.name,
                Country = CountryMelsaNexParser.Decode(RegionObjectModel.country)
            };
        }

        public static RegionObjectModel Encode(Region entity)
        {
            if (entity == null) return null;
            return new RegionObjectModel
            {
                name = entity.Name,
                code = entity.Code,
                country = CountryMelsaNexParser.Encode(entity.Country)
            };
        }

        public static int GetId(Region receivedRegion, ErpDatabaseContainer dbContext)
        {
            if (receivedRegion == null) return 0;

            // Matches on Code among non-deleted rows only. A 0 from FirstOrDefault means there is
            // no live row, so a new region is inserted and saved to obtain its key.
            int ret = dbContext.Regions.Where(x => x.Code == receivedRegion.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!ret.IsNullOrZero())
                return ret;

            var entity = new Region();

            entity.Name = receivedRegion.Name;
            entity.Code = receivedRegion.Code;
            entity.DeliveryDelay = receivedRegion.DeliveryDelay;
            entity.CountryId = CountryMelsaNexParser.GetId(receivedRegion.Country, dbContext);

            dbContext.Regions.Add(entity);
            dbContext.SaveChanges();

            return entity.Id;
        }

    }
}
