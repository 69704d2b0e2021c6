/*
 * Builds a flat event record for each city that names its province, region and country. It walks
 * the chain province → region → country with one query per level, all in one shared context. Every
 * level is skipped once the level above it was not found. A null or empty input list returns null,
 * not an empty list.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CityEventMelsaNexParser : BaseMelsaNexParser
    {
        public static List<CityEventObjectModel> EncodeMany(List<City> entities)
        {
            if (entities == null || !entities.Any())
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                var cities = new List<CityEventObjectModel>();
                entities.ToList().ForEach(entity =>
                {
                    // The province, region and country queries each ignore deleted rows. So a
                    // deleted region stops the chain: the region and everything below it are
                    // treated as missing.
                    var province = dbContext.Provinces.Where(x => x.Id == entity.ProvinceId && !x.IsDeleted).FirstOrDefault();
                    var region = province == null ? null : dbContext.Regions.Where(x => x.Id == province.RegionId && !x.IsDeleted).FirstOrDefault();
                    var country = region == null ? null : dbContext.Countries.Where(x => x.Id == region.CountryId && !x.IsDeleted).FirstOrDefault();
                    // Missing levels become empty strings, never null. Example: the province is
                    // found but the region is deleted, so region, country and countryCode are ""
                    // while province and provinceCode keep their values.
                    cities.Add(
                        new CityEventObjectModel
                        {
                            city = entity.Name,
                            province = province?.Name ?? "",
                            provinceCode = province?.Code ?? "",
                            region = region?.Name ?? "",
                            country = country?.Name ?? "",
                            countryCode = country?.Code ?? ""
                        }
                    );
                });

                return cities;
            }
        }
    }
}
