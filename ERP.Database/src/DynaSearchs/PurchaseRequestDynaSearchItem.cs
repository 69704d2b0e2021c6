/*
 * Holds one purchase request search row and turns two coded fields into localized text through the
 * resource manager of the imported Resources class. TypeName maps the numeric Type to a fixed
 * resource key. StatusTranslated looks up whatever key StatusResourceKey holds. Both read the
 * resources on each get, so the text follows the current UI culture at that moment.
 */
using Res = Infralution.Localization.Wpf.Properties.Resources;
using System;


namespace ERP.Database.DynaSearchs
{
    public class PurchaseRequestDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        /// <summary>
        /// Ids such as ProductionOrderRowId and SupplierId may be absent, while ProductId,
        /// DepositId and StatusId are non-nullable and read 0 when unset.
        /// </summary>
        public Nullable<int> ProductionOrderRowId { get; set; }

        public int ProductId { get; set; }

        public Nullable<int> SupplierId { get; set; }

        public Nullable<int> MachineId { get; set; }

        public int MainMeasureUnitId { get; set; }

        public decimal MainQuantity { get; set; }

        public Nullable<decimal> ValuePerUnit { get; set; }

        public int InvoiceMeasureUnitId { get; set; }

        public decimal InvoiceQuantity { get; set; }

        public Nullable<decimal> InvoiceValuePerUnit { get; set; }

        public int DepositId { get; set; }

        public int StatusId { get; set; }

        public Nullable<int> PurchaseOrderReasonId { get; set; }

        public string PurchaseReference { get; set; }

        public Nullable<DateTime> PurchaseReferenceDate { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Document number
        /// </summary>
        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string DepositCode { get; set; }

        public string DepositDescription { get; set; }

        public string MainMeasureUnitCode { get; set; }

        public string InvoiceMeasureUnitCode { get; set; }

        public string StatusResourceKey { get; set; }

        public string ProductionOrderFullName { get; set; }

        public int DecimalsNumber { get; set; }

        public int PriceDecimalsNumber { get; set; }

        /// <summary>
        /// For example, Type 0 looks up PurchaseRequestType.Purchase, Type 1 looks up
        /// PurchaseRequestType.Consume, and any other value such as 2 returns an empty string
        /// without a lookup.
        /// </summary>
        public string TypeName
        {
            get
            {
                switch (Type)
                {
                    case 0:
                        return Res.ResourceManager.GetString("PurchaseRequestType.Purchase");
                    case 1:
                        return Res.ResourceManager.GetString("PurchaseRequestType.Consume");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// StatusResourceKey must be set before this is read, because ResourceManager.GetString
        /// throws on a null key and returns null for a key it does not find.
        /// </summary>
        public string StatusTranslated
        {
            get
            {
                return Res.ResourceManager.GetString(StatusResourceKey);
            }
        }

        public string ProductGroupDescription { get; set; }

        public string ProductCategoryDescription { get; set; }
    }
}
