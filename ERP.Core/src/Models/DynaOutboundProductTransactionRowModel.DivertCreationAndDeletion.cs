/*
 * Settles a transaction row against advance invoices by creating "divert" rows that draw each
 * invoice's remaining amount, linking them back to the row, numbering them within the transaction,
 * and later undoing them. _createAdvancedInvoiceDivert finds invoices through
 * GetAdvanceInvoicesUnevadedAmount, adds divert rows and Divert links, and saves.
 * _enumerateDivertRows must run after that save, because row numbering reads saved data.
 * _deleteExistingDiverts soft-deletes the diverts and links of Entity, reopens closed invoices and
 * may clear the sales order row's advance type.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
   public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
   {
      /// <summary>
      /// Tworzy diverty aktualnego Row do faktur zaliczkowych, na ktorych zostala kwota do rozliczenia
      /// </summary>
      private Tuple<int, decimal, List<ProductTransactionRow>> _createAdvancedInvoiceDivert(decimal rowAmount, SalesOrderRow salesOrderRow, Delivery delivery, Charge charge, int advanceType, ErpDatabaseContainer dbContext)
      {
         // Each pair holds an advance invoice row and its remaining amount, which may be zero or
         // negative, so only positive values are used below.
         List<KeyValuePair<ProductTransactionRow, decimal>> advanceInvoices = DynaOutboundProductTransactionRowModel.GetAdvanceInvoicesUnevadedAmount(salesOrderRow, advanceType, dbContext, true, null);

         // With nothing left to settle, nothing is added or saved, and the full rowAmount comes
         // back as the unsettled rest.
         if (!advanceInvoices.Any(x => x.Value > 0))
         {
            return new Tuple<int, decimal, List<ProductTransactionRow>>(0, rowAmount, new List<ProductTransactionRow>());
         }

         List<ProductTransactionRow> newDivertRows = new List<ProductTransactionRow>();
         foreach (KeyValuePair<ProductTransactionRow, decimal> advanceData in advanceInvoices
            .Where(x => x.Value > 0))
         {
            // Later invoices are still iterated once rowAmount reaches zero, but this guard stops
            // them from getting diverts.
            if (rowAmount > 0)
            {
               // Takes as much as both the row and the invoice allow. For example, with rowAmount
               // 100 and invoices holding 60 and 70, the first divert takes 60 and leaves 40, the
               // second takes 40, and rowAmount ends at 0.
               decimal valueFromRow = Math.Abs(Math.Min(rowAmount, advanceData.Value));
               ProductTransactionRow divertRow = _getAdvanceInvoiceDivert(advanceData.Key, delivery, charge, valueFromRow, dbContext);
               
               // Only for the two value-on-customer types, an invoice whose remaining amount is
               // used up is closed, and the delivery's sales order row takes the advance type if
               // it has none yet.
               if (advanceType == SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId ||
                   advanceType == SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId)
               {
                  decimal leftAmount = advanceData.Value - valueFromRow;
                  if (leftAmount == 0)
                  {
                     advanceData.Key.IsClosed = true;
                  }

                  if (delivery != null && delivery.SalesOrderRow.AdvanceInvoiceTypeId == null)
                  {
                     delivery.SalesOrderRow.AdvanceInvoiceTypeId = advanceType;
                  }
               }

               newDivertRows.Add(divertRow);
               dbContext.ProductTransactionRows.Add(divertRow);
               rowAmount -= valueFromRow;

               // Links the new divert to Entity, which is the link _deleteExistingDiverts later
               // searches for to find and undo these diverts.
               ProductTransactionRowLink link = new ProductTransactionRowLink
               {
                  ProductTransactionRow = divertRow,
                  LinkedProductTransactionRowId = Entity.Id,
                  LinkType = LinkType.Divert
               };

               dbContext.ProductTransactionRowLinks.Add(link);

               // When enabled, the divert is also linked to every other live row of the same
               // transaction that belongs to this sales order row, either through an advance
               // charge or through a delivery.
               bool considerAdvancedCharges = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureConsiderAdvancedCharges");

               if (considerAdvancedCharges)
               {
                  // This query runs against the database before SaveChanges, so diverts added in
                  // this loop are not in its result.
                  List<int> divertIds = dbContext.ProductTransactionRows.Where(x => x.Id != Entity.Id && x.ProductTransactionId == Entity.ProductTransactionId && !x.IsDeleted &&
                     ((x.ChargeId != null && x.Charge.SalesOrderRowId == salesOrderRow.Id &&
                       x.Charge.IsAdvance) || (x.DeliveryId != null &&
                       x.Delivery.SalesOrderRowId ==
                       salesOrderRow.Id))).Select(x => x.Id).ToList();

                  foreach (int divertId in divertIds)
                  {
                     link = new ProductTransactionRowLink
                     {
                        ProductTransactionRow = divertRow,
                        LinkedProductTransactionRowId = divertId,
                        LinkType = LinkType.Divert
                     };

                     dbContext.ProductTransactionRowLinks.Add(link);
                  }
               }
            }
         }

         // A single save stores all diverts and links, and its count becomes the first tuple item,
         // next to the unsettled rest and the new divert rows.
         int saveResult = dbContext.SaveChanges();

         return new Tuple<int, decimal, List<ProductTransactionRow>>(saveResult, rowAmount, newDivertRows);
      }

      /// <summary>Aktualizacja RowNumber w ProductTransaction na podstawie przekazanej listy divert-ow</summary>
      private int _enumerateDivertRows(List<ProductTransactionRow> newDiverts, ErpDatabaseContainer dbContext)
      {
         foreach (ProductTransactionRow newDivert in newDiverts)
         {
            // Reloads the transaction's rows on each pass, so numbers given and shifted in earlier
            // passes are seen.
            dbContext.Entry(base.Entity.ProductTransaction).Collection(x => x.ProductTransactionRows).Load();
            newDivert.RowNumber = GetNextRowNumber(dbContext); // GetNextRowNumber musi odbywac sie po zapisaniu diverta do bazy!!

            // If the new number clashes with an existing non-pallet row, that row is moved down by
            // one, while the new diverts themselves are skipped.
            if (base.Entity.ProductTransaction.ProductTransactionRows.Any(x => x.IsPalletMovement == false && !x.IsDeleted && x.RowNumber == newDivert.RowNumber))
            {
               foreach (ProductTransactionRow row in base.Entity.ProductTransaction.ProductTransactionRows.Where(x =>
                  x.IsPalletMovement == false &&
                  !x.IsDeleted &&
                  x.RowNumber == newDivert.RowNumber &&
                  !newDiverts.Select(a => a.Id).Contains(x.Id)))
               {
                  row.RowNumber += 1;
               }
            }
         }

         return dbContext.SaveChanges();
      }

      private int _deleteExistingDiverts(int salesOrderRowId, ErpDatabaseContainer dbContext)
      {
         // Only live Divert links that point at Entity are taken, and their source rows are the
         // diverts to remove.
         List<ProductTransactionRowLink> links = dbContext.ProductTransactionRowLinks.Where(x => x.LinkedProductTransactionRowId == Entity.Id && x.LinkType == LinkType.Divert && !x.IsDeleted).ToList();
         List<int> divertIds = links.Select(x => x.ProductTransactionRowId).ToList();
         // Adds every other live link leaving those diverts, with the linked row loaded, because
         // the advance invoice links among them are dereferenced below.
         links.AddRange(dbContext.ProductTransactionRowLinks.Where(x => divertIds.Contains(x.ProductTransactionRowId) && !x.IsDeleted).Include(x => x.LinkedProductTransactionRow).ToList());

         foreach (ProductTransactionRowLink link in links)
         {
            link.IsDeleted = true;
         }

         // Diverts and links are soft-deleted by flag and are not removed.
         foreach (ProductTransactionRow divertRow in dbContext.ProductTransactionRows.Where(x => divertIds.Contains(x.Id)).ToList())
         {
            divertRow.IsDeleted = true;
         }

         int deleteResult = dbContext.SaveChanges();

         // A result of -1 stops here, before any invoice is reopened or the advance type is
         // touched.
         if (deleteResult == -1)
         {
            return -1;
         }

         int valueOnProductAdvanceTypeId = SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId;
         int valueOnCustomerAdvanceTypeId = SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId;
         // First throws if the sales order row does not exist.
         SalesOrderRow salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == salesOrderRowId).First();

         if (salesOrderRow.AdvanceInvoiceTypeId == valueOnProductAdvanceTypeId ||
             salesOrderRow.AdvanceInvoiceTypeId == valueOnCustomerAdvanceTypeId)
         {
            // Reopens invoices that a divert had closed, so their remaining amount can be used
            // again.
            foreach (ProductTransactionRowLink link in links.Where(x => x.LinkType == LinkType.AdvanceInvoice))
            {
               if (link.LinkedProductTransactionRow.IsClosed)
               {
                  link.LinkedProductTransactionRow.IsClosed = false;
               }
            }

            // The advance type is cleared only when no live advance invoice link remains on a row
            // delivered for this sales order row.
            if (salesOrderRow.AdvanceInvoiceTypeId != null && !dbContext.ProductTransactionRowLinks.Any(x => x.LinkedProductTransactionRow.DeliveryId != null && x.LinkedProductTransactionRow.Delivery.SalesOrderRowId == salesOrderRowId && x.LinkType == LinkType.AdvanceInvoice && !x.IsDeleted))
            {
               salesOrderRow.AdvanceInvoiceTypeId = null;
            }
         }

         return dbContext.SaveChanges();
      }

      /// <summary>Pobranie pozostalej kwoty do rozliczenia dla faktur zaliczkowych na zamowieniu</summary>
      public static List<KeyValuePair<ProductTransactionRow, decimal>> GetAdvanceInvoicesUnevadedAmount(SalesOrderRow salesOrderRow, int advanceType, ErpDatabaseContainer dbContext, bool excludeCreditNotes, int? paramAdvanceInvoiceId)
      {
         var advanceInvoices = new List<ProductTransactionRow>();

         // A given invoice id bypasses the type filters, and First throws if no such row exists.
         if(paramAdvanceInvoiceId != null)
         {
            advanceInvoices.Add(dbContext.ProductTransactionRows.Where(x => x.Id == paramAdvanceInvoiceId.Value).Include(x => x.ProductTransaction).First());
         }
         else
         {
            bool isAdvanceTypeOnOrder = advanceType == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;
            bool isAdvanceTypeOnProduct = advanceType == SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId;
            bool isAdvanceTypeOnCustomer = advanceType == SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId;

            // The value-on-customer case only matches invoice rows whose product type equals this
            // configured id.
            int productTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");

            // All branches require an advance invoice document and a non-deleted row. Closed
            // invoices are excluded for product and customer types but not for on-order, and an
            // advanceType outside the three known types matches nothing.
            advanceInvoices.AddRange(
               dbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument &&
                                       ((isAdvanceTypeOnOrder && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null && x.Delivery.SalesOrderRowId == salesOrderRow.Id) ||
                                           (isAdvanceTypeOnProduct && x.DeliveryId == null && x.LinkedProductId == salesOrderRow.ProductId && x.ProductTransaction.CustomerId == salesOrderRow.Order.CustomerId && !x.IsClosed) ||
                                           (isAdvanceTypeOnCustomer && x.DeliveryId== null && x.LinkedProductId == null && 
                                           x.Product.ProductGroup.Material.ProductTypeId == productTypeId && 
                                           x.ProductTransaction.CustomerId == salesOrderRow.Order.CustomerId && !x.IsClosed)) && !x.IsDeleted).Include(x => x.ProductTransaction).ToList());
         }

         var result = new List<KeyValuePair<ProductTransactionRow, decimal>>();
         foreach (ProductTransactionRow advanceInvoice in advanceInvoices)
         {
            // The remaining amount is computed per invoice and kept even when it is zero, so
            // callers do their own filtering.
            decimal divertFrom = GetAdvanceInvoiceUnevadedAmount(advanceInvoice, dbContext, excludeCreditNotes);

            result.Add(new KeyValuePair<ProductTransactionRow, decimal>(advanceInvoice, divertFrom));
         }

         return result;
      }
   }
}
