/*
 * Maps customers to lead records, field by field, in a single database context. Each customer
 * keeps its deletion flag, so deleted customers are still sent with isDeleted set. The prospect
 * flag comes from the customer-type combo box item rather than from a stored boolean.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CustomerLeadMelsaNexParser : BaseMelsaNexParser
    {
        public static List<CustomerLeadAppObjectModel> EncodeMany(List<Customer> entities)
        {
            // Both null and an empty list give null, so callers must handle null instead of an
            // empty result.
            if (entities == null || !entities.Any())
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                var customers = new List<CustomerLeadAppObjectModel>();
                entities.ToList().ForEach(entity =>
                {
                    var city = dbContext.Cities.Where(x => x.Id == entity.CityId && !x.IsDeleted).FirstOrDefault();
                    // isProspect is true only when the type item's resource key equals the exact
                    // prospect key string. Any other type, or a different key text, gives false.
                    customers.Add(new CustomerLeadAppObjectModel
                    {
                        code = entity.Code,
                        name1 = entity.Name1,
                        name2 = entity.Name2,
                        name3 = entity.Name3,
                        address = entity.Address,
                        cap = entity.Cap,
                        email = entity.Email,
                        phoneNumber = entity.PhoneNumber,
                        isProspect = entity.CustomerTypeIdComboBoxItem.NameResourceKey == "ComboBoxes.CustomerTypes.Items.ProspectCustomer",
                        isDeleted = entity.IsDeleted
                    });
                });
                return customers;
            }
        }
    }
}
