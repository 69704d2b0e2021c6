/*
 * Converts invoice transaction view rows into invoice transaction object models. The conversion
 * uses only values already on the row and never touches the database. Encode handles one row and
 * EncodeMany applies the same field mapping to a list.
 */
using ERP.Database.Views;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class InvoiceProductTransactionMelsaNexParser : BaseMelsaNexParser
    {
        public static InvoiceProductTransactionObjectModel Encode(InvoiceProductTransactionItem entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A missing document date becomes today's date and a missing net amount becomes 0. For
            // example, a row with DocumentDate null and NetAmount null is sent dated today with
            // netAmount 0. The invoice date is passed through unchanged.
            return new InvoiceProductTransactionObjectModel
            {
                documentNumber = entity.DocumentNumber,
                documentDate = entity.DocumentDate ?? DateTime.Today,
                invoiceNumber = entity.InvoiceNumber,
                invoiceDate = entity.InvoiceDate,
                netAmount = entity.NetAmount.GetValueOrDefault(),
                customerCode = entity.CustomerCode,
                customerName = entity.CustomerName1
            };
        }

        public static List<InvoiceProductTransactionObjectModel> EncodeMany(List<InvoiceProductTransactionItem> entities)
        {
            // A null list and an empty list both return null rather than an empty list.
            if (entities == null || entities != null && !entities.Any()) 
            {
                return null;
            }

            var InvoiceProductTransactionObjectModels = new List<InvoiceProductTransactionObjectModel>();
            entities.ToList().ForEach(entity =>
            {
                 // This mapping repeats Encode field for field, so a change to one must be made in
                 // the other as well.
                 InvoiceProductTransactionObjectModels.Add(new InvoiceProductTransactionObjectModel
                 {
                    documentNumber = entity.DocumentNumber,
                    documentDate = entity.DocumentDate ?? DateTime.Today,
                    invoiceNumber = entity.InvoiceNumber,
                    invoiceDate = entity.InvoiceDate,
                    netAmount = entity.NetAmount.GetValueOrDefault(),
                    customerCode = entity.CustomerCode,
                    customerName = entity.CustomerName1
                 }); 
            });
            return InvoiceProductTransactionObjectModels;
        }
    }
}
