/*
 * Wraps one product transaction row for a report and derives values from the entity and its
 * related records: certification text, a discounted amount, a net weight and a purchase order
 * reference. Each property is computed again on every read.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class InboundProductTransactionRowReportModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        public string CertificationFullName
        {
            get
            {
                if (Entity.Certification != null)
                {
                    return $"{Entity.Certification.Code} - {Entity.Certification.Description}";
                }

                return string.Empty;
            }
        }

        public decimal Amount
        {
            get
            {
                // Discounts are percentages applied one after another, each on the amount already
                // reduced, in this order: row Discount1, row Discount2, then the transaction's two
                // discounts. For example, 10 × 20 = 200; a 10 discount gives 180, then a 5
                // discount gives 171.
                int discountMultiplier = 100;

                // A missing or zero invoice quantity or invoice price gives zero before any
                // discount is applied.
                if (Entity.InvoiceQuantity.IsNullOrZero() || Entity.InvoiceValuePerUnit.IsNullOrZero())
                {
                    return decimal.Zero;
                }

                decimal? result = Entity.InvoiceQuantity * Entity.InvoiceValuePerUnit;

                if (!Entity.Discount1.IsNullOrZero())
                {
                    decimal? discountMultiplier1 = result / discountMultiplier;

                    decimal? discount1 = discountMultiplier1 * Entity.Discount1;

                    result = result - discount1;
                }

                if (!Entity.Discount2.IsNullOrZero())
                {
                    decimal? discountMultiplier1 = result / discountMultiplier;

                    decimal? discount1 = discountMultiplier1 * Entity.Discount2;

                    result = result - discount1;
                }

                if (!Entity.ProductTransaction.Discount1.IsNullOrZero())
                {
                    decimal? discountMultiplier1 = result / discountMultiplier;

                    decimal? discount1 = discountMultiplier1 * Entity.ProductTransaction.Discount1;

                    result = result - discount1;
                }

                if (!Entity.ProductTransaction.Discount2.IsNullOrZero())
                {
                    decimal? discountMultiplier1 = result / discountMultiplier;

                    decimal? discount1 = discountMultiplier1 * Entity.ProductTransaction.Discount2;

                    result = result - discount1;
                }

                // Math.Round with two digits uses the default midpoint rule, which rounds to even.
                result = Math.Round(result.Value, 2);

                return result.Value;
            }
        }

        /// <summary>
        /// A KG quantity is used as it is, and T, TON or TN are multiplied by 1000. Any other unit
        /// uses MainQuantity × ConaiWeight / 1000 when ConaiWeight is set and non-zero. Otherwise
        /// it uses Dimension1 × Dimension2 / 1000000 × Grammage / 1000 per unit: 1000, 800,
        /// grammage 300 and quantity 100 give 0.8 × 0.3 × 100 = 24.
        /// </summary>
        public decimal NetWeight => Entity.MainMeasureUnit.Code switch
        {
            "KG" => Entity.MainQuantity,
            "T" or "TON" or "TN" => Entity.MainQuantity * 1000,
            _ => Entity.ConaiWeight == null || Entity.ConaiWeight == 0 ? Entity.MainQuantity * (Entity.Dimension1 * Entity.Dimension2 / 1000000 * Entity.Grammage.GetValueOrDefault() / 1000) : Entity.MainQuantity * Entity.ConaiWeight.GetValueOrDefault() / 1000,
        };

        public string PurchaseOrderFullName
        {
            get
            {
                // Joins the document number, a dot and the row number padded to at least two
                // digits, so row 3 shows as 03; the result is empty when IsNullOrZero is true for
                // PurchaseOrderRowId.
                if (Entity.PurchaseOrderRowId.IsNullOrZero() == false)
                {
                    return $"{Entity.PurchaseOrderRow.PurchaseOrder.DocumentNumber}.{Entity.PurchaseOrderRow.RowNumber:00}";
                }

                return string.Empty;
            }
        }

        public InboundProductTransactionRowReportModel(ProductTransactionRow entity) : base(entity)
        {
        }
    }
}
