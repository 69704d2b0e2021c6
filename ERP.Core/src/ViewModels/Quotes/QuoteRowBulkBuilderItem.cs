using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System.Linq;

namespace ERP.Core.ViewModels.Quotes
{
    /// <summary>
    /// One estimate BOM of the quote row bulk builder: its latest estimate, the estimate's price per
    /// unit and the quantity and price the user gives for the new quote row.
    /// </summary>
    public class QuoteRowBulkBuilderItem : BaseViewModel
    {
        public BomItem BomItem { get; }

        /// <summary>
        /// The quote's currency the prices are given in.
        /// </summary>
        public int? CurrencyId { get; }

        /// <summary>
        /// The BOM's latest estimate that is not deleted.
        /// </summary>
        public EstimateModel EstimateModel { get; }

        /// <summary>
        /// The estimate's total (its top-level detail of lowest sequence) per unit of its quantity,
        /// as the quote row price check reads it; 0 without an estimate.
        /// </summary>
        public decimal EstimatePrice { get; }

        private decimal _quantity;
        public decimal Quantity
        {
            get => _quantity;
            set { _quantity = value; NotifyPropertyChanged(); }
        }

        private decimal _price;
        public decimal Price
        {
            get => _price;
            set { _price = value; NotifyPropertyChanged(); }
        }

        public QuoteRowBulkBuilderItem(BomItem bomItem, int? currencyId) : base(false)
        {
            BomItem = bomItem;
            CurrencyId = currencyId;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var estimate = dbContext.Estimates.Where(x => !x.IsDeleted && x.BomId == bomItem.Id).OrderByDescending(x => x.Id).FirstOrDefault();
                if (estimate == null)
                    return;

                EstimateModel = new EstimateModel(estimate);
                var totalDetail = dbContext.EstimateDetails.Where(x => !x.IsDeleted && x.EstimateId == estimate.Id && x.EstimateStructureDetail.FatherEstimateStructureDetailId == null)
                                           .OrderBy(x => x.EstimateStructureDetail.Sequence)
                                           .FirstOrDefault();
                if (totalDetail != null && estimate.Quantity != 0)
                    EstimatePrice = totalDetail.Price / estimate.Quantity;
            }
        }
    }
}
