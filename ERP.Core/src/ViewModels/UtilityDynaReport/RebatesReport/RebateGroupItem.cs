using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    /// <summary>
    /// A rebate over one period: the customer's documents of the period that it covers (its
    /// transaction types, product groups and categories), their totals, and the rebate each of its
    /// lots gives on them.
    /// </summary>
    public class RebateGroupItem : BaseViewItem
    {
        private const int ProgressiveLots = 1, BestLots = 2;

        private bool _isLoading;

        public int Type { get; set; }
        public Customer Customer { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public List<RebateItem> Rebates { get; set; } = new List<RebateItem>();
        public List<int> TransactionTypeIds { get; set; } = new List<int>();
        public List<int> ProductGroupIds { get; set; } = new List<int>();
        public List<int> ProductCategoriesIds { get; set; } = new List<int>();

        public decimal TotalAmount { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal TotalM2Quantity { get; set; }

        /// <summary>
        /// One line per lot, the lots that apply marked active; empty until the documents are
        /// loaded.
        /// </summary>
        public List<RebateExcelItem> RebateExcelItems { get; private set; } = new List<RebateExcelItem>();

        public List<RebateCrystalItem> RebateCrystalItems => RebateExcelItems.Where(x => x.IsActive).Select(x => new RebateCrystalItem
        {
            CustomerCode = Customer?.Code,
            CustomerName = Customer?.Name1,
            EffectiveDate = x.EffectiveDate,
            ExpirationDate = x.ExpirationDate,
            TotalAmount = x.TotalAmount,
            TotalQuantity = x.TotalQuantity,
            TotalM2Quantity = x.TotalM2Quantity,
            Amount = x.Amount,
            Percentage = x.Percentage,
            RebateAmount = x.RebateAmount
        }).ToList();

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Sums the turnover of the documents the rebate covers in its period (a return takes its
        /// share back) and works out its lots.
        /// </summary>
        public async Task LoadDocuments()
        {
            IsLoading = true;
            try
            {
                await Task.Run(() =>
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    DateTime from = EffectiveDate.Date, to = ExpirationDate.Date.AddDays(1);
                    int? customerId = Customer?.Id;
                    var query = dbContext.ProductTransactionRows.Include("Product").Include("InvoiceMeasureUnit")
                        .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductTransaction.DocumentDate >= from && x.ProductTransaction.DocumentDate < to);

                    if (customerId.HasValue)
                        query = query.Where(x => x.ProductTransaction.CustomerId == customerId);
                    if (TransactionTypeIds.Any())
                        query = query.Where(x => TransactionTypeIds.Contains(x.ProductTransaction.TransactionTypeId));
                    if (ProductGroupIds.Any())
                        query = query.Where(x => ProductGroupIds.Contains(x.Product.ProductGroupId));
                    if (ProductCategoriesIds.Any())
                        query = query.Where(x => x.Product.ProductCategoryId.HasValue && ProductCategoriesIds.Contains(x.Product.ProductCategoryId.Value));

                    decimal amount = 0, quantity = 0, m2Quantity = 0;
                    foreach (var row in query.ToList())
                    {
                        using var model = new ProductTransactionRowModel(row);
                        amount += model.TurnoverAmount;
                        quantity += model.TurnoverMainQuantity;
                        m2Quantity -= ProductTransactionRowModel.GetTotalMQ(row, row.Product, row.InvoiceMeasureUnit, dbContext);
                    }

                    TotalAmount = amount;
                    TotalQuantity = quantity;
                    TotalM2Quantity = m2Quantity;
                });

                CalculateRebates();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// A lot is reached when the total of its kind (amount, quantity or square metres) comes
        /// to its threshold. Lots: the highest lot reached gives its percentage on the whole
        /// turnover; best lots: the reached lot with the highest percentage does; progressive lots:
        /// each reached lot gives its percentage on the part of the turnover between its threshold
        /// and the next lot's.
        /// </summary>
        public void CalculateRebates()
        {
            var lots = Rebates.Select(x => new
            {
                Lot = x,
                Threshold = x.Amount ?? x.Quantity ?? x.M2Quantity ?? decimal.Zero,
                Total = x.Amount.HasValue ? TotalAmount : x.Quantity.HasValue ? TotalQuantity : TotalM2Quantity
            }).OrderBy(x => x.Threshold).ToList();

            var reached = lots.Where(x => x.Total >= x.Threshold).ToList();
            var best = Type == BestLots ? reached.OrderByDescending(x => x.Lot.Percentage).FirstOrDefault() : reached.LastOrDefault();

            RebateExcelItems = lots.Select((x, i) =>
            {
                // The part of the lot's own total the lot applies to: all of it, or its bracket.
                decimal part = 0;
                if (Type == ProgressiveLots)
                {
                    if (reached.Contains(x))
                    {
                        part = (i + 1 < lots.Count ? Math.Min(x.Total, lots[i + 1].Threshold) : x.Total) - x.Threshold;
                    }
                }
                else if (x == best)
                {
                    part = x.Total;
                }

                decimal Share(decimal total, bool isLotsMeasure) => isLotsMeasure ? part : part == x.Total ? total : x.Total == 0 ? 0 : total * part / x.Total;

                return new RebateExcelItem
                {
                    Customer = Customer,
                    EffectiveDate = EffectiveDate,
                    ExpirationDate = ExpirationDate,
                    TotalAmount = TotalAmount,
                    TotalQuantity = TotalQuantity,
                    TotalM2Quantity = TotalM2Quantity,
                    Amount = Share(TotalAmount, x.Lot.Amount.HasValue),
                    Quantity = Share(TotalQuantity, !x.Lot.Amount.HasValue && x.Lot.Quantity.HasValue),
                    M2Quantity = Share(TotalM2Quantity, !x.Lot.Amount.HasValue && !x.Lot.Quantity.HasValue),
                    Percentage = x.Lot.Percentage,
                    IsActive = part != 0
                };
            }).ToList();
        }
    }
}
