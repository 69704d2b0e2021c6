/*
 * Converts countries between the MelsaNex object model, which carries only code and name, and the
 * database entity, and resolves a received country to an id. GetId returns the id of a live row
 * with the same code. Otherwise it inserts the country and saves, so that the new id can be
 * returned.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CountryMelsaNexParser : BaseMelsaNexParser
    {
        public static Database.Country Decode(CountryObjectModel CountryObjectModel)
        {
            if (CountryObjectModel == null) return null;
            return new Database.Country()
            {
                Code = CountryObjectModel.code,
                Name = CountryObjectModel.name,
            };
        }

        public static CountryObjectModel Encode(Database.Country entity)
        {
            if (entity == null) return null;
            return new CountryObjectModel
            {
                name = entity.Name,
                code = entity.Code
            };
        }

        public static int GetId(Database.Country receivedCountry, ErpDatabaseContainer dbContext)
        {
            if (receivedCountry == null) return 0;
            var countryId = dbContext.Countries
                .Where(x => x.Code == receivedCountry.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();
            if (!countryId.IsNullOrZero()) {
                return countryId;
            }
            // Decode fills only Code and Name, so a decoded country is inserted with default
            // PhonePrefix, IsoCode and DeliveryDelay. A row that already exists is returned
            // without any of these fields being updated.
            var country = new Country()
            {
                Code = receivedCountry.Code,
                Name = receivedCountry.Name,
                PhonePrefix = receivedCountry.PhonePrefix,
                IsoCode = receivedCountry.IsoCode,
                DeliveryDelay = receivedCountry.DeliveryDelay
            };
            dbContext.Countries.Add(country);
            dbContext.SaveChanges();
            return country.Id;
        }
    }
}
