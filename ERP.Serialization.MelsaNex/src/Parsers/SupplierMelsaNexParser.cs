/*
 * Converts suppliers between Supplier and SupplierObjectModel and resolves a received supplier to
 * a database key, inserting it when needed. Decode and Encode copy identification, contact,
 * discount and distance fields directly. They delegate VAT, payment method, carriage and transport
 * types, currency, deadline, city and delivery date type to their own parsers. GetId looks up a
 * live supplier by code and otherwise builds a new row, resolving each reference to a key through
 * the matching parser. TryGetId wraps GetId to turn a null argument or a zero result into null.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class SupplierMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode returns a Supplier built only from the model; it sets no Id or foreign key
        /// properties, only navigation objects for the referenced data.
        /// </summary>
        public static Supplier Decode(SupplierObjectModel SupplierObjectModel)
        {
            if (SupplierObjectModel == null) return null;

            return new Supplier
            {
                Code = SupplierObjectModel.code,
                ExternalCode = SupplierObjectModel.externalCode,
                Name1 = SupplierObjectModel.name1,
                Name2 = SupplierObjectModel.name2,
                Name3 = SupplierObjectModel.name3,
                Cap = SupplierObjectModel.cap,
                Address = SupplierObjectModel.address,
                VatNumber = SupplierObjectModel.vatNumber,
                FiscalCode = SupplierObjectModel.fiscalCode,
                PhoneNumber = SupplierObjectModel.phoneNumber,
                FaxNumber = SupplierObjectModel.faxNumber,
                Email = SupplierObjectModel.email,
                Discount1 = SupplierObjectModel.discount1,
                Discount2 = SupplierObjectModel.discount2,
                Distance = SupplierObjectModel.distance,
                Vat = VatMelsaNexParser.Decode(SupplierObjectModel.vat),
                PaymentMethod = PaymentMethodMelsaNexParser.Decode(SupplierObjectModel.paymentMethod),
                CarriageType = CarriageTypeMelsaNexParser.Decode(SupplierObjectModel.carriageType),
                TransportType = TransportTypeMelsaNexParser.Decode(SupplierObjectModel.transportType),
                Currency = CurrencyMelsaNexParser.Decode(SupplierObjectModel.currency),
                Deadline = DeadlineMelsaNexParser.Decode(SupplierObjectModel.deadline),
                City = CityMelsaNexParser.Decode(SupplierObjectModel.city),
                DeliveryDateTypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(SupplierObjectModel.deliveryDateType),
            };
            
        }

        /// <summary>
        /// Uses the same field set as Decode, listed in a different order. The sales agent and the
        /// accounting and banking fields are mapped by neither Decode nor Encode.
        /// </summary>
        public static SupplierObjectModel Encode(Supplier entity)
        {
            if (entity == null) return null;
            return new SupplierObjectModel
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                name1 = entity.Name1,
                name2 = entity.Name2,
                name3 = entity.Name3,
                cap = entity.Cap,
                address = entity.Address,
                vatNumber = entity.VatNumber,
                fiscalCode = entity.FiscalCode,
                phoneNumber = entity.PhoneNumber,
                faxNumber = entity.FaxNumber,
                email = entity.Email,
                discount1 = entity.Discount1,
                discount2 = entity.Discount2,
                distance = entity.Distance,
                deliveryDateType = ComboBoxItemMelsaNexParser.Encode(entity.DeliveryDateTypeIdComboBoxItem),
                city = CityMelsaNexParser.Encode(entity.City),
                paymentMethod = PaymentMethodMelsaNexParser.Encode(entity.PaymentMethod),
                carriageType = CarriageTypeMelsaNexParser.Encode(entity.CarriageType),
                transportType = TransportTypeMelsaNexParser.Encode(entity.TransportType),
                currency = CurrencyMelsaNexParser.Encode(entity.Currency),
                deadline = DeadlineMelsaNexParser.Encode(entity.Deadline),
                vat = VatMelsaNexParser.Encode(entity.Vat),
            };
        }

        /// <summary>
        /// A Code matching only soft-deleted suppliers does not count, so such a code gets a new
        /// row. The insert path also copies IsTrayAssembly, the accounting account and counterpart,
        /// Iban, SwiftCode, the Irpf keys and SalesAgent. These carry whatever the caller set,
        /// which is their default for a supplier produced by Decode.
        /// </summary>
        public static int GetId(Supplier receivedSupplier, ErpDatabaseContainer dbContext)
        {
            if (receivedSupplier == null) return 0;

            // The lookup key is Code alone among non-deleted rows. Two live suppliers sharing a
            // code resolve to whichever one FirstOrDefault returns first.
            int ret = dbContext.Suppliers.Where(x => x.Code == receivedSupplier.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            if (!ret.IsNullOrZero())
                return ret;

            var newSupplier = new Supplier();
            newSupplier.Code = receivedSupplier.Code;
            newSupplier.ExternalCode = receivedSupplier.ExternalCode;
            newSupplier.Name1 = receivedSupplier.Name1;
            newSupplier.Name2 = receivedSupplier.Name2;
            newSupplier.Name3 = receivedSupplier.Name3;
            newSupplier.Email = receivedSupplier.Email;
            newSupplier.FaxNumber = receivedSupplier.FaxNumber;
            newSupplier.PhoneNumber = receivedSupplier.PhoneNumber;
            newSupplier.Discount1 = receivedSupplier.Discount1;
            newSupplier.Discount2 = receivedSupplier.Discount2;
            newSupplier.Distance = receivedSupplier.Distance;
            newSupplier.Cap = receivedSupplier.Cap;
            newSupplier.IsTrayAssembly = receivedSupplier.IsTrayAssembly;
            newSupplier.AccountingAccount = receivedSupplier.AccountingAccount;
            newSupplier.AccountingCounterpart = receivedSupplier.AccountingCounterpart;
            newSupplier.Iban = receivedSupplier.Iban;
            newSupplier.SwiftCode = receivedSupplier.SwiftCode;
            newSupplier.IrpfKey = receivedSupplier.IrpfKey;
            newSupplier.IrpfSubKey = receivedSupplier.IrpfSubKey;
            newSupplier.Address = receivedSupplier.Address;
            // Sales agent and VAT are resolved with TryGetId and the remaining references with
            // GetId. All of them are resolved before the supplier is added to the context.
            newSupplier.SalesAgentId = SalesAgentMelsaNexParser.TryGetId(receivedSupplier.SalesAgent, dbContext);
            newSupplier.DeadlineId = DeadlineMelsaNexParser.GetId(receivedSupplier.Deadline, dbContext);
            newSupplier.DeliveryDateTypeId = ComboBoxItemMelsaNexParser.GetId(receivedSupplier.DeliveryDateTypeIdComboBoxItem, dbContext);
            newSupplier.CityId = CityMelsaNexParser.GetId(receivedSupplier.City, dbContext);            
            newSupplier.PaymentMethodId = PaymentMethodMelsaNexParser.GetId(receivedSupplier.PaymentMethod, dbContext);
            newSupplier.CarriageTypeId = CarriageTypeMelsaNexParser.GetId(receivedSupplier.CarriageType, dbContext);
            newSupplier.TransportTypeId = TransportTypeMelsaNexParser.GetId(receivedSupplier.TransportType, dbContext);
            newSupplier.CurrencyId = CurrencyMelsaNexParser.GetId(receivedSupplier.Currency, dbContext);
            newSupplier.VatId = VatMelsaNexParser.TryGetId(receivedSupplier.Vat, dbContext);
            newSupplier.VatNumber = receivedSupplier.VatNumber;
            newSupplier.FiscalCode = receivedSupplier.FiscalCode;

            // SaveChanges runs here so that the Id read on the next line holds the key the
            // database assigned.
            dbContext.Suppliers.Add(newSupplier);
            dbContext.SaveChanges();
            return newSupplier.Id;
        }

        /// <summary>
        /// Null in gives null out. Otherwise it delegates to GetId, which inserts a missing
        /// supplier, and maps a zero key to null. For example, a new code leads GetId to insert a
        /// row and return, say, 57, which is passed through unchanged.
        /// </summary>
        public static int? TryGetId(Supplier receivedSupplier, ErpDatabaseContainer dbContext)
        {
            if (receivedSupplier == null) return null;

            int id = GetId(receivedSupplier, dbContext);
            if (id.IsNullOrZero()) return null;
            else return id;
                      
            
        }

    }
}
