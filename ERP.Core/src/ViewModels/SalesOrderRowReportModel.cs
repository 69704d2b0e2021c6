/*
 * Works out report totals over a list of sales order row models. TotalMarginality queries estimate
 * cost lines for each row's estimate, and the other totals add up values already on the row
 * models. TotalVAUnit and TotalVAMQTotal are built from those sums. ModelsList must be set,
 * through the collection constructor or the setter, before any total is read, because each getter
 * walks it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Models;
using System.Data.Entity;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;

namespace ERP.Core.ViewModels
{
    public class SalesOrderRowReportModel: BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        ObservableCollection<SalesOrderRowModel> _modelsList;

        public decimal TotalMarginality
        {
            get
            {
                // Each read of this property opens its own context and runs one query per row, so
                // reading it repeatedly repeats all the database work.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, only the navigation paths named in Include are filled
                    // in on the loaded details.
                    context.Configuration.LazyLoadingEnabled = false;

                    decimal confirmationPriceTotal = 0;                    
                    decimal mpiTotal = 0;

                    // Only cost lines whose cost code is in this list count towards the cost total
                    // used in the margin.
                    List<string> codes = new List<string>()
                    {
                        CostsEnum.DISC1.ToString(),
                        CostsEnum.DISC2.ToString(),
                        CostsEnum.SLSCMM.ToString(),
                        CostsEnum.CARTA.ToString(),
                        CostsEnum.AGGCARTA.ToString(),
                        CostsEnum.CRT.ToString(),
                        CostsEnum.CRTINO.ToString(),
                        CostsEnum.AMMAVV.ToString(),
                        CostsEnum.AMMPROD.ToString(),
                        CostsEnum.VARAVV.ToString(),
                        CostsEnum.VARPROD.ToString(),
                        CostsEnum.FIXAVV.ToString(),
                        CostsEnum.FIXPROD.ToString(),
                        CostsEnum.TRSP.ToString(),
                        CostsEnum.MATMAC.ToString()
                    };

                    foreach (SalesOrderRowModel salesOrderRowModel in ModelsList)
                    {
                        // This selects the non-deleted details of this row's estimate that have a
                        // cost with a listed code, then groups them by structure detail so that
                        // each structure line becomes one group.
                        var estimateDetails = context.EstimateDetails.Include(nameof(EstimateDetail.EstimateStructureDetail))
                            .Include(nameof(EstimateDetail.EstimateStructureDetail) + "." + nameof(EstimateStructureDetail.FatherEstimateStructureDetail))
                            .Where(x => !x.IsDeleted && x.EstimateId == salesOrderRowModel.Entity.EstimateId && x.EstimateStructureDetail.CostId != null && codes.Contains(x.EstimateStructureDetail.Cost.Code)).AsNoTracking().GroupBy(x => x.EstimateStructureDetailId);

                        // Only the first detail's price is taken from each group, so duplicate
                        // details for the same structure line are counted once.
                        var estimateDetailsPrice = estimateDetails.Select(x => new { Price = x.FirstOrDefault().Price });

                        // A row with no matching cost lines is skipped entirely, so its revenue
                        // never enters the ratio either.
                        if (estimateDetailsPrice.Any())
                        {
                            var mpiPrice = estimateDetailsPrice.Sum(x => x.Price);

                            mpiTotal += mpiPrice;
                            // Revenue for the row is the confirmed unit price times the row
                            // quantity.
                            confirmationPriceTotal += salesOrderRowModel.ConfirmationPrice * salesOrderRowModel.Entity.Quantity;
                        }
                    }

                    // With no revenue the margin is reported as 0 instead of dividing by zero.
                    if (confirmationPriceTotal != 0)
                    {
                        // For example, revenue 1000 and cost 800 give (1000 - 800) / 1000 * 100 =
                        // 20.
                        return ((confirmationPriceTotal - mpiTotal) / (confirmationPriceTotal) * 100);
                    }
                    return 0;
                }
            }
        }

        public decimal TotalPrice
        {
            get
            {
                return ModelsList.Sum(x => x.Price);
            }
        }

        public decimal TotalAmount
        {
            get
            {
                return ModelsList.Sum(x => x.Amount);
            }
        }

        public decimal TotalMQ
        {
            get
            {
                return ModelsList.Sum(x => x.TotalMQ);
            }
        }

        public decimal TotalVA
        {
            get
            {
                return ModelsList.Sum(x => x.AmountVA);
            }
        }

        public decimal TotalVAUnit
        {
            get
            {
                decimal totalQuantity = ModelsList.Sum(x => x.Entity.Quantity);
                // This is the average VA per unit across all rows, for example TotalVA 500 over
                // quantities 10 + 15 = 25 gives 20. A total quantity of zero yields 0.
                return totalQuantity != 0 ? TotalVA / totalQuantity : 0;
            }
        }

        public decimal TotalVAMQTotal
        {
            get
            {
                // VA per MQ, with 0 returned when TotalMQ is zero so there is no division error.
                return TotalMQ != 0 ? TotalVA / TotalMQ : 0;
            }
        }

        public ObservableCollection<SalesOrderRowModel> ModelsList
        {
            get
            {
                return _modelsList;
            }
            set
            {
                _modelsList = value;
            }
        }

        /// <summary>
        /// This constructor leaves ModelsList null, so it has to be assigned before any total is
        /// read.
        /// </summary>
        public SalesOrderRowReportModel() { }
        /// <summary>
        /// The base model gets a new empty SalesOrderRow, because the report works on the supplied
        /// list rather than on a single row.
        /// </summary>
        public SalesOrderRowReportModel(ObservableCollection<SalesOrderRowModel> modelsList) : base(new SalesOrderRow())
        {
            ModelsList = modelsList;
        }
    }
}
