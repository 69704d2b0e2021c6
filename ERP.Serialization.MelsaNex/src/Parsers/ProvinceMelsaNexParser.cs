/*
 * Translates provinces between the domain Province and the ProvinceObjectModel exchange shape, and
 * resolves a received province to a database key. Decode and Encode copy code and name and hand
 * the nested region to RegionMelsaNexParser. GetId finds a live province by code or inserts one,
 * resolving its region first so the new row can reference it.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProvinceMelsaNexParser : BaseMelsaNexParser
    {
        public static Province Decode(ProvinceObjectModel ProvinceObjectModel)
        {
            if (ProvinceObjectModel == null) return null;
            return new Province
            {
                Code = ProvinceObjectModel.code,
                Name = ProvinceObjectModel.name,
                Region = RegionMelsaNexParser.Decode(ProvinceObjectModel.region)
            };
        }

        public static ProvinceObjectModel Encode(Province entity)
        {
            if (entity == null) return null;
            return new ProvinceObjectModel
            {
                name = entity.Name,
                code = entity.Code,
                region = RegionMelsaNexParser.Encode(entity.Region)
            };
        }

        public static int GetId(Province receivedProvince, ErpDatabaseContainer dbContext)
        {
            if (receivedProvince == null) return 0;

            // Soft-deleted rows are skipped, and FirstOrDefault yields 0 when no live row has this
            // code, which sends control to the insert below.
            int ret = dbContext.Provinces.Where(x => x.Code == receivedProvince.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!ret.IsNullOrZero())
                return ret;

            var entity = new Province();

            entity.Name = receivedProvince.Name;
            entity.Code = receivedProvince.Code;
            entity.DeliveryDelay = receivedProvince.DeliveryDelay;
            entity.RegionId = RegionMelsaNexParser.GetId(receivedProvince.Region, dbContext);

            dbContext.Provinces.Add(entity);
            dbContext.SaveChanges();

            return entity.Id;
        }

    }
}
