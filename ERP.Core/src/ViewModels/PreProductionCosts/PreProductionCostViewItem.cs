/*
 * Builds one display row of pre-production costs from raw values. It turns the numeric work type
 * into a localized label and picks the price decimals from the transaction's currency or the
 * default currency. It also composes a transaction label from the document number and row number.
 */
using System;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.PreProductionCosts
{
    public class PreProductionCostViewItem : BaseViewItem
    {
        public int Id { get; set; }

        public DateTime Date { get; set; }

        public string PreProductionWorkType { get; set; }

        public string ProductTransactionFullName { get; set; } = string.Empty;

        public int ProductId { get; set; }

        public string ToolFullName { get; set; }

        public string StereoFullName { get; set; }

        public decimal Price { get; set; }

        public string SystemStatus { get; set; }

        public bool IsLastElem { get; set; }

        public int ParsedPriceDecimalsNumber { get; set; }

        public PreProductionCostViewItem(int id, 
            DateTime date, 
            int preProductionWorkType, 
            int? productTransactionRowNumber, 
            ProductTransaction productTransaction, 
            int productId, 
            string toolFullName, 
            string stereoFullName, 
            decimal price, 
            string systemStatus, 
            bool isLastElem = false)
        {
            Id = id;
            Date = date;
            ProductId = productId;
            ToolFullName = toolFullName;
            StereoFullName = stereoFullName;
            Price = price;
            SystemStatus = systemStatus;
            IsLastElem = isLastElem;

            // The label key embeds the type number, so type 2 reads
            // "PreProductionCosts.Entities.preProductionWorkType2.Label".
            PreProductionWorkType = App.Resources.GetByKey($"PreProductionCosts.Entities.preProductionWorkType{preProductionWorkType}.Label");
            // A missing transaction falls back to the default currency's id. The product id is
            // passed as well, so the decimals may vary by product.
            ParsedPriceDecimalsNumber = CurrencyModel.GetCurrencyDecimals(productTransaction?.CurrencyId ?? 
                CurrencyModel.GetDefaultCurrency().Id, productId);
            // The full name is set only when the row number is neither null nor zero and a
            // transaction exists. Otherwise it keeps its empty-string default. For example, "D7"
            // with row 5 gives "D7.05".
            if (!MathExtensions.IsNullOrZero(productTransactionRowNumber))
            {
                if (productTransaction != null)
                {
                    ProductTransactionFullName = $"{productTransaction.DocumentNumber}.{productTransactionRowNumber.Value:00}";
                }
            }
        }
    }
}
