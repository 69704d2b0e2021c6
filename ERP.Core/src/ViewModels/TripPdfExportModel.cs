/*
 * Builds the totals for a trip report over a set of trips, all inside the constructor. Trips are
 * grouped by carrier id, and each group yields one carrier row with its own sums, which then roll
 * up into the report-wide totals. In the same pass, finished-product rows from every trip are
 * pooled into product-category entries shared across carriers, and each entry takes a volume-based
 * share of its trip's cost. Percentages are derived only after the sums are complete, and each one
 * is set to zero when its value is not positive.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TripPdfExportModel
    {
        public decimal ValuePercentage { get; set; }
        public System.DateTime? StartDate { get; set; }
        public System.DateTime? EndDate { get; set; }
        /// <summary>
        /// Created lazily on first read, so it is never null; the constructor adds one entry per
        /// carrier.
        /// </summary>
        public ObservableCollection<TripCarrierReportModel> TripCarrierReportModels
        {
            get
            {
                if (_tripCarrierReportModels == null)
                {
                    _tripCarrierReportModels = new ObservableCollection<TripCarrierReportModel>();
                }
                return _tripCarrierReportModels;
            }
        }
        public ObservableCollection<TripModel> TripModels { get; set; }
        public decimal TotalPalletMovements { get; set; }
        public decimal TotalReturnedPallets { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalExtraCost { get; set; }
        public decimal TotalValue { get; set; }
        public decimal TotalUdc { get; set; }
        /// <summary>
        /// Created lazily and filled by the constructor, with one entry per distinct product
        /// category id across all carriers and trips.
        /// </summary>
        public List<TripProductCategory> TripProductCategories
        {
            get
            {
                if (_tripProductCategories == null)
                {
                    _tripProductCategories = new List<TripProductCategory>();
                }
                return _tripProductCategories;
            }
        }
        private ObservableCollection<TripCarrierReportModel> _tripCarrierReportModels;
        private List<TripProductCategory> _tripProductCategories;

        /// <summary>
        /// A null trip collection makes GroupBy throw; an empty one leaves both lists empty and
        /// every total and percentage at zero.
        /// </summary>
        public TripPdfExportModel(ObservableCollection<TripModel> tripModels, System.DateTime? startDate,
            System.DateTime? endDate)
        {
            TripModels = tripModels;
            StartDate = startDate;
            EndDate = endDate;

            TotalCost = decimal.Zero;
            TotalValue = decimal.Zero;
            TotalExtraCost = decimal.Zero;
            TotalPalletMovements = decimal.Zero;
            TotalReturnedPallets = decimal.Zero;
            TotalUdc = decimal.Zero;

            // Groups by the carrier id on the trip entity, so each carrier yields exactly one
            // report row however many trips it has.
            foreach (var tripModelsByVehicle in tripModels.GroupBy(x => x.Entity.CarrierId).ToList())
            {
                var totalCost = decimal.Zero;
                var totalExtraCost = decimal.Zero;
                var totalPalletMovements = decimal.Zero;
                var totalReturnedPallets = decimal.Zero;
                var totalUdc = decimal.Zero;
                var totalValue = decimal.Zero;

                // Carrier details are copied from the first trip of the group, which always exists
                // because GroupBy never yields an empty group.
                var tripCarrierReportModel = new TripCarrierReportModel
                {
                    StartDate = StartDate,
                    EndDate = EndDate,
                    CarrierLicensePlate = tripModelsByVehicle.First().CarrierLicensePlate,
                    CarrierDescription = tripModelsByVehicle.First().CarrierDescription,
                    CarrierSupplierName1 = tripModelsByVehicle.First().CarrierSupplierName1,
                    CarrierM3 = tripModelsByVehicle.First().CarrierM3,
                    CarrierVehicleTypeDescription = tripModelsByVehicle.First().CarrierVehicleTypeDescription
                };

                foreach (var tripModel in tripModelsByVehicle)
                {
                    totalCost += tripModel.CalculatedCost;
                    totalExtraCost += tripModel.CalculatedExtraCost;
                    totalPalletMovements += tripModel.TotalPalletMovementsCount;
                    totalReturnedPallets += tripModel.TotalReturnedPallets;
                    totalUdc += tripModel.TotalUdc;
                    totalValue += tripModel.TripValue;

                    // Keeps the trip in the carrier row so the report can list it under its
                    // carrier.
                    tripCarrierReportModel.TripModels.Add(tripModel);

                    foreach (var prodTransaction in tripModel.ProductTransactionModels)
                    {
                        foreach (var productTransactionRow in prodTransaction.ProductTransactionRowModels)
                        {
                            // Only finished-product rows feed the category totals; all other rows
                            // are skipped here.
                            if (!productTransactionRow.IsFiniteProduct)
                            {
                                continue;
                            }
                            TripProductCategory tripProductCategory;

                            // Finds the entry for this row's category id or creates and appends
                            // one; a null id matches other null ids, so all rows without a
                            // category share a single entry.
                            if (TripProductCategories.Any(x =>
                                    x.ProductCateroryId == productTransactionRow.Entity.ProductCategoryId))
                            {
                                tripProductCategory = TripProductCategories.First(x =>
                                    x.ProductCateroryId == productTransactionRow.Entity.ProductCategoryId);
                            }
                            else
                            {
                                tripProductCategory = new TripProductCategory
                                {
                                    ProductCateroryId = productTransactionRow.Entity.ProductCategoryId
                                };

                                TripProductCategories.Add(tripProductCategory);
                            }

                            // Spreads the trip's cost plus extra cost over its rows by volume:
                            // with cost 100, extra 20, trip volume 10 and row volume 2.5, the
                            // category gains 120 * 2.5 / 10 = 30. A trip whose volume is zero or
                            // negative adds no cost, so no division by zero occurs.
                            tripProductCategory.TotalCost += tripModel.TripM3 > decimal.Zero
                                ? (tripModel.CalculatedCost + tripModel.CalculatedExtraCost) *
                                  productTransactionRow.TripM3 / tripModel.TripM3
                                : decimal.Zero;
                            // A row without a bill-of-materials detail adds zero area.
                            tripProductCategory.TotalM2 += productTransactionRow.BomDetail?.M2Sheet ?? decimal.Zero;
                            tripProductCategory.TotalM3 += productTransactionRow.TripM3;
                            tripProductCategory.TotalValue += productTransactionRow.TripValue;
                        }
                    }
                }

                tripCarrierReportModel.TotalCost = totalCost;
                tripCarrierReportModel.TotalExtraCost = totalExtraCost;
                tripCarrierReportModel.TotalPalletMovements = totalPalletMovements;
                tripCarrierReportModel.TotalReturnedPallets = totalReturnedPallets;
                tripCarrierReportModel.TotalUdc = totalUdc;
                tripCarrierReportModel.TotalValue = totalValue;
                // With cost 80, extra 20 and value 400 this gives (80 + 20) / 400 * 100 = 25; a
                // zero or negative value gives zero.
                tripCarrierReportModel.ValuePercentage = totalValue > decimal.Zero
                    ? (totalCost + totalExtraCost) / totalValue * 100
                    : decimal.Zero;

                TripCarrierReportModels.Add(tripCarrierReportModel);

                // Carrier sums are folded into the report totals only after that carrier's loop
                // ends, so each trip is counted once.
                TotalValue += totalValue;
                TotalCost += totalCost;
                TotalExtraCost += totalExtraCost;
                TotalUdc += totalUdc;
                TotalPalletMovements += totalPalletMovements;
                TotalReturnedPallets += totalReturnedPallets;
            }

            ValuePercentage = TotalValue > decimal.Zero ? (TotalCost + TotalExtraCost) / TotalValue * 100 : decimal.Zero;

            // Category percentages wait until every carrier is processed, because one category can
            // collect rows from several carriers' trips. Its cost already includes the extra-cost
            // share, so only TotalCost is divided by the value.
            foreach (var tripProductCategory in TripProductCategories)
            {
                tripProductCategory.ValuePercentage = tripProductCategory.TotalValue > decimal.Zero
                    ? tripProductCategory.TotalCost / tripProductCategory.TotalValue * 100
                    : decimal.Zero;
            }
        }
    }

    public class TripProductCategory
    {
        /// <summary>
        /// Opens a new database context on every read and looks up the category by id, returning
        /// null when none matches; reading it in a loop queries the database each time.
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                           .SelectedConnectionString))
                {
                    return dbContext.ProductCategories.Where(x => x.Id == ProductCateroryId).FirstOrDefault();
                }
            }
        }

        public int? ProductCateroryId { get; set; }
        public decimal TotalM2 { get; set; }
        public decimal TotalM3 { get; set; }
        public decimal TotalValue { get; set; }
        public decimal TotalCost { get; set; }
        public decimal ValuePercentage { get; set; }
    }

    /// <summary>
    /// One row per carrier in the report, holding carrier details copied from its first trip, the
    /// period, the sums over its trips, and the trips themselves.
    /// </summary>
    public class TripCarrierReportModel
    {
        public string CarrierLicensePlate { get; set; }
        public string CarrierDescription { get; set; }
        public string CarrierSupplierName1 { get; set; }
        public int CarrierM3 { get; set; }
        public string CarrierVehicleTypeDescription { get; set; }
        public System.DateTime? StartDate { get; set; }
        public System.DateTime? EndDate { get; set; }
        public decimal TotalPalletMovements { get; set; }
        public decimal TotalReturnedPallets { get; set; }
        public decimal TotalUdc { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalExtraCost { get; set; }
        /// <summary>
        /// Cost plus extra cost over total value, as a percentage, or zero when the value is not
        /// positive.
        /// </summary>
        public decimal ValuePercentage { get; set; }
        public decimal TotalValue { get; set; }

        /// <summary>
        /// Created lazily on first read, so callers can add trips without initializing the list
        /// first.
        /// </summary>
        public List<TripModel> TripModels
        {
            get
            {
                if (_tripModels == null)
                {
                    _tripModels = new List<TripModel>();
                }
                return _tripModels;
            }
        }

        private List<TripModel> _tripModels;
    }
}
