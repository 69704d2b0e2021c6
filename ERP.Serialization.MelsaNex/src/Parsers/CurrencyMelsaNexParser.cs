/*
 * Converts currencies between the MelsaNex object model and the database entity, mapping code,
 * symbol, description and default flag both ways. GetId resolves a received currency to the id of
 * a live row with the same code, within the caller's context. It inserts and saves a new row only
 * when none exists.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CurrencyMelsaNexParser : BaseMelsaNexParser
    {
        public static Database.Currency Decode(CurrencyObjectModel CurrencyObjectModel)
        {
            if (CurrencyObjectModel == null) return null;
            return new Database.Currency()
            {
                Code = CurrencyObjectModel.code,
                Symbol = CurrencyObjectModel.symbol,
                Description = CurrencyObjectModel.description,
                IsDefault = CurrencyObjectModel.isDefault
            };
        }

        public static CurrencyObjectModel Encode(Database.Currency entity)
        {
            if (entity == null) return null;
            return new CurrencyObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                symbol = entity.Symbol,
                isDefault = entity.IsDefault
            };
        }

        public static int GetId(Database.Currency receivedCurrency, ErpDatabaseContainer dbContext)
        {
            if (receivedCurrency == null) return 0;
            // Rows marked IsDeleted are left out, so a code held only by deleted currencies leads
            // to a fresh insert.
            var currencyId = dbContext.Currencies
                .Where(x => x.Code == receivedCurrency.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();
            // Example: a received code EUR that already has a live row returns that row's id, even
            // if the received symbol or description differ.
            if (!currencyId.IsNullOrZero()) {
                return currencyId;
            }
            var currency = new Currency()
            {
                Code = receivedCurrency.Code,
                Symbol = receivedCurrency.Symbol,
                Description = receivedCurrency.Description,
                IsDefault = receivedCurrency.IsDefault
            };
            dbContext.Currencies.Add(currency);
            dbContext.SaveChanges();
            return currency.Id;
        }
    }
}
