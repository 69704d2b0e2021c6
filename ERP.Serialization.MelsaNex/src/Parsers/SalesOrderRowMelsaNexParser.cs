/*
 * Maps a sales order row, and optionally its deliveries, between SalesOrderRow and
 * SalesOrderRowObjectModel. Scalar fields such as row number, quantity, price, discounts, customer
 * references and dates are copied directly. Each referenced object goes through its own parser,
 * from the parent order and product to agents, payment, currency, VAT, transport and measure unit.
 * The parent order and each delivery are converted with false as their second argument, while
 * populateDeliveries only decides whether the delivery list is filled. No database access happens
 * here.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class SalesOrderRowMelsaNexParser : BaseMelsaNexParser
    {

        /// <summary>
        /// populateDeliveries defaults to true. With false, the row's Deliveries collection is left
        /// as the SalesOrderRow initialiser sets it up, and the model's deliveries are not read at
        /// all.
        /// </summary>
        public static SalesOrderRow Decode(SalesOrderRowObjectModel SalesOrderRowObjectModel, bool populateDeliveries = true)
        {
            if (SalesOrderRowObjectModel == null) return null;

            var entity = new SalesOrderRow
            {
                Order = OrderMelsaNexParser.Decode(SalesOrderRowObjectModel.order, false),
                Product = ProductMelsaNexParser.Decode(SalesOrderRowObjectModel.product),
                RowNumber = SalesOrderRowObjectModel.rowNumber,
                Quantity = SalesOrderRowObjectModel.quantity,
                CustomerReference = SalesOrderRowObjectModel.customerReference,
                CustomerReferenceRow = SalesOrderRowObjectModel.customerReferenceRow,
                CustomerReferenceDate = SalesOrderRowObjectModel.customerReferenceDate,
                Price = SalesOrderRowObjectModel.price,
                IsClosed = SalesOrderRowObjectModel.isClosed,
                Certification = CertificationMelsaNexParser.Decode(SalesOrderRowObjectModel.certification),
                Discount1 = SalesOrderRowObjectModel.discount1,
                Discount2 = SalesOrderRowObjectModel.discount2,
                RowDiscount1 = SalesOrderRowObjectModel.rowDiscount1,
                RowDiscount2 = SalesOrderRowObjectModel.rowDiscount2,
                ExchangeRateValue = SalesOrderRowObjectModel.exchangeRateValue,
                ShippingDate = SalesOrderRowObjectModel.shippingDate,
                Cig = SalesOrderRowObjectModel.cig,
                Cup = SalesOrderRowObjectModel.cup,
                Declaration = DeclarationMelsaNexParser.Decode(SalesOrderRowObjectModel.declaration),
                SalesAgent = SalesAgentMelsaNexParser.Decode(SalesOrderRowObjectModel.salesAgent),
                SalesAgent2 = SalesAgentMelsaNexParser.Decode(SalesOrderRowObjectModel.salesAgent2),
                PaymentMethod = PaymentMethodMelsaNexParser.Decode(SalesOrderRowObjectModel.paymentMethod),
                Deadline = DeadlineMelsaNexParser.Decode(SalesOrderRowObjectModel.deadline),
                Currency = CurrencyMelsaNexParser.Decode(SalesOrderRowObjectModel.currency),
                Vat = VatMelsaNexParser.Decode(SalesOrderRowObjectModel.vat),
                CarriageType = CarriageTypeMelsaNexParser.Decode(SalesOrderRowObjectModel.carriageType),
                TransportType = TransportTypeMelsaNexParser.Decode(SalesOrderRowObjectModel.transportType),
                AdvanceInvoiceTypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(SalesOrderRowObjectModel.advanceInvoiceType),
                MeasureUnit = MeasureUnitMelsaNexParser.Decode(SalesOrderRowObjectModel.measureUnit),
            };

            if (populateDeliveries)
            {
                // Unlike Encode, no filter is applied here: every delivery present in the model is
                // decoded with false as its second argument and appended in model order.
                foreach (var item in SalesOrderRowObjectModel.deliveries)
                {
                    entity.Deliveries.Add(DeliveryMelsaNexParser.Decode(item, false));
                }               
            }            

            // The returned graph is built in memory only; nothing here adds it to a database
            // context.
            return entity;
        }

        /// <summary>
        /// Mirrors Decode with the same defaulted flag; the order is encoded with false as its
        /// second argument.
        /// </summary>
        public static SalesOrderRowObjectModel Encode(SalesOrderRow entity, bool populateDeliveries = true)
        {
            if (entity == null) return null;
            var model =  new SalesOrderRowObjectModel
            {
                order = OrderMelsaNexParser.Encode(entity.Order, false),
                product = ProductMelsaNexParser.Encode(entity.Product),
                rowNumber = entity.RowNumber,
                quantity = entity.Quantity,
                customerReference = entity.CustomerReference,
                customerReferenceRow = entity.CustomerReferenceRow,
                customerReferenceDate = entity.CustomerReferenceDate,
                price = entity.Price,
                isClosed = entity.IsClosed,
                certification = CertificationMelsaNexParser.Encode(entity.Certification),
                discount1 = entity.Discount1,
                discount2 = entity.Discount2,
                rowDiscount1 = entity.RowDiscount1,
                rowDiscount2 = entity.RowDiscount2,
                exchangeRateValue = entity.ExchangeRateValue,
                shippingDate = entity.ShippingDate,
                cig = entity.Cig,
                cup = entity.Cup,
                declaration = DeclarationMelsaNexParser.Encode(entity.Declaration),
                salesAgent = SalesAgentMelsaNexParser.Encode(entity.SalesAgent),
                salesAgent2 = SalesAgentMelsaNexParser.Encode(entity.SalesAgent2),
                paymentMethod = PaymentMethodMelsaNexParser.Encode(entity.PaymentMethod),
                deadline = DeadlineMelsaNexParser.Encode(entity.Deadline),
                currency = CurrencyMelsaNexParser.Encode(entity.Currency),
                vat = VatMelsaNexParser.Encode(entity.Vat),
                carriageType = CarriageTypeMelsaNexParser.Encode(entity.CarriageType),
                transportType = TransportTypeMelsaNexParser.Encode(entity.TransportType),
                advanceInvoiceType = ComboBoxItemMelsaNexParser.Encode(entity.AdvanceInvoiceTypeIdComboBoxItem),
                measureUnit = MeasureUnitMelsaNexParser.Encode(entity.MeasureUnit),
            };

            // The flag governs only the deliveries list; every other field is written whether or
            // not it is set.
            if (populateDeliveries)
            {
                // Soft-deleted deliveries are excluded. An entity holding three deliveries, one of
                // which has IsDeleted set, produces a model with two, and decoding that model
                // rebuilds only those two.
                foreach (var item in entity.Deliveries.Where(x => !x.IsDeleted))
                {
                    model.deliveries.Add(DeliveryMelsaNexParser.Encode(item,false));
                }
            }

            return model;
        }
    }
}
