/*
 * Converts cities between the MelsaNex object model and the database entity, nesting the province
 * through ProvinceMelsaNexParser, and resolves a received city to an id. GetId matches live rows
 * by name alone. Only when none match does it insert a city whose province id comes from
 * ProvinceMelsaNexParser.GetId on the same context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CityMelsaNexParser : BaseMelsaNexParser
    {
        public static Database.City Decode(CityObjectModel CityObjectModel)
        {
            if (CityObjectModel == null) return null;
            return new Database.City()
            {
                Name = CityObjectModel.name,
                Province = ProvinceMelsaNexParser.Decode(CityObjectModel.province),
            };
        }

        public static CityObjectModel Encode(Database.City entity)
        {
            if (entity == null) return null;
            return new CityObjectModel
            {
                name = entity.Name,
                province = ProvinceMelsaNexParser.Encode(entity.Province)
            };
        }

        public static int GetId(Database.City receivedCity, ErpDatabaseContainer dbContext)
        {
            if (receivedCity == null) return 0;
            // Two cities with the same name in different provinces resolve to the same id.
            var cityId = dbContext.Cities
                .Where(x => x.Name == receivedCity.Name && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();
            if (!cityId.IsNullOrZero()) {
                return cityId;
            }
            // A city from Decode has no DeliveryDelay set, so it is stored with that property's
            // default value.
            var city = new City()
            {
                Name = receivedCity.Name,
                DeliveryDelay = receivedCity.DeliveryDelay,
                ProvinceId = ProvinceMelsaNexParser.GetId(receivedCity.Province, dbContext),
            };
            dbContext.Cities.Add(city);
            dbContext.SaveChanges();
            return city.Id;
        }
    }
}
