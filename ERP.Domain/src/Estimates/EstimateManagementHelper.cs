using System;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers;
using FluentValidation;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Domain.Estimates
{
    /// <summary>
    /// Checks an estimate against the minimum margins before it is kept, saves it with its lines
    /// and parameters, and deletes a saved one.
    /// </summary>
    public static class EstimateManagementHelper
    {
        /// <summary>
        /// False when the estimate may not be changed or breaks a blocking minimum margin; each
        /// reason is handed to onError.
        /// </summary>
        public static bool Validate(EstimateResultItem estimateResultItem, EstimateHub estimateHub, Action<string> onError = null)
        {
            if (estimateResultItem?.Params == null)
            {
                return false;
            }

            if (!estimateResultItem.CanEdit)
            {
                onError?.Invoke(estimateResultItem.CanEditMessage);
                return false;
            }

            return CheckMargins(estimateResultItem, estimateHub, true, onError);
        }

        /// <summary>
        /// Hands each minimum margin the estimate falls under that only warns to onWarning; false
        /// when there is one.
        /// </summary>
        public static bool WarningValidate(EstimateResultItem estimateResultItem, EstimateHub estimateHub, Action<string> onWarning = null)
        {
            if (estimateResultItem?.Params == null)
            {
                return false;
            }

            return CheckMargins(estimateResultItem, estimateHub, false, onWarning);
        }

        private static bool CheckMargins(EstimateResultItem estimateResultItem, EstimateHub estimateHub, bool shouldBlock, Action<string> onFailure)
        {
            var dbContext = estimateHub?.DbContext ?? estimateResultItem.Params.DbContext;
            var validator = new InlineValidator<EstimateResultItem>();
            validator.RuleFor(x => x).Custom((item, context) => MinimumMarginValidationHelper.ValidateMargins(dbContext, item, context, shouldBlock));
            var result = validator.Validate(estimateResultItem);
            foreach (var error in result.Errors)
            {
                onFailure?.Invoke(error.ErrorMessage);
            }

            return result.IsValid;
        }

        public static Task<Estimate> SaveAsync(ErpDatabaseContainer dbContext, EstimateResultItem estimateResultItem) =>
            Task.Run(() => Save(dbContext, estimateResultItem));

        /// <summary>
        /// Saves the estimate with a line for each structure line (a generated line with the id
        /// of its machine or material) and its parameters. Null when there is nothing to save.
        /// </summary>
        public static Estimate Save(ErpDatabaseContainer dbContext, EstimateResultItem estimateResultItem)
        {
            var estimateParams = estimateResultItem?.Params;
            if (estimateParams?.Bom == null)
            {
                return null;
            }

            var estimate = new Estimate
            {
                BomId = estimateParams.Bom.Id,
                CostId = estimateParams.CostId,
                CustomerId = estimateParams.CustomerId,
                Date = estimateParams.Date,
                DestinationId = estimateParams.DestinationId,
                ProductionQualityId = estimateParams.ProductionQualityId,
                Quantity = estimateParams.Quantity,
                SeriesId = estimateParams.SeriesId,
                Params = EstimateHelper.SerializeParams(estimateParams),
                IsManuallySaved = true,
            };
            foreach (var detail in estimateResultItem.EstimateDetails.Where(x => x.EstimateStructureItem != null))
            {
                var structureItem = detail.EstimateStructureItem;
                estimate.EstimateDetails.Add(new EstimateDetail
                {
                    EstimateStructureDetailId = structureItem.DynamicItemId.HasValue
                        ? structureItem.FatherEstimateStructureDetailId ?? structureItem.OriginalId
                        : structureItem.OriginalId,
                    DynamicTableRecordId = structureItem.DynamicItemId,
                    Amount = detail.Amount,
                    Price = detail.PricePerUnit,
                    PricePerUnit = detail.PricePerUnit,
                    PricePerM2Unit = detail.PricePerM2Unit,
                    PricePerKg = detail.PricePerKg,
                    Percentage = detail.Percentage,
                });
            }

            dbContext.Estimates.Add(estimate);
            dbContext.SaveChanges();
            return estimate;
        }

        public static Task<bool> DeleteAsync(int estimateId) => Task.Run(() => Delete(estimateId));

        /// <summary>
        /// Marks the estimate and its lines deleted; false when there is no such estimate.
        /// </summary>
        public static bool Delete(int estimateId)
        {
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            var estimate = dbContext.Estimates.Include("EstimateDetails").FirstOrDefault(x => x.Id == estimateId);
            if (estimate == null)
            {
                return false;
            }

            estimate.IsDeleted = true;
            foreach (var detail in estimate.EstimateDetails)
            {
                detail.IsDeleted = true;
            }

            dbContext.SaveChanges();
            return true;
        }
    }
}
