/*
 * Turns per-detail validation results of an estimate into failures carrying readable labels, in
 * two validators that take the estimate model. EstimateValidator reports each invalid detail's
 * errors, and EstimateWarningValidator reports their warnings. Each detail is labelled from its
 * estimate structure detail, which is read from a fresh database context opened for each rule run.
 * The warning validator adds a second rule that forwards system-status warnings for the estimate's
 * BOM.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using System.Data.Entity;
using System.Linq;
using Infralution.Localization.Wpf;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace ERP.Core.Models
{
    /// <summary>
    /// Each invalid detail produces exactly one failure, shaped as "label: messages".
    /// </summary>
    public class EstimateValidator : AbstractValidator<BaseModel<Estimate, IGenericTable<ITableField>>>
    {
        public EstimateValidator()
        {
            // The rule receives the whole model, so the cast below throws if the instance is not
            // an EstimateModel.
            RuleFor(estimateModel => estimateModel).Custom((estimateModel, context) =>
            {
                // One context is shared by every lookup in this run and is disposed when the loop
                // ends.
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var estimateDetailModel in ((EstimateModel)estimateModel).EstimateDetailModels)
                    {
                        // Only details whose Validate() returns false are queried and reported, so
                        // valid details cost no database access.
                        var isValid = estimateDetailModel.Validate();
                        if (!isValid)
                        {
                            // First() throws if no structure detail matches the id. Include loads
                            // Cost so its resource key can be read below.
                            var estimateStructureDetail = ctx.EstimateStructureDetails.Where(x => x.Id == estimateDetailModel.Entity.EstimateStructureDetailId).Include(x => x.Cost).First();

                            // A non-null, non-zero CostId labels the failure with the localized
                            // cost name. Otherwise the structure detail's own description is used.
                            var costDescription = estimateStructureDetail.CostId.IsNullOrZero() == false 
                                                                        ? App.Resources.GetByKey(estimateStructureDetail.Cost.NameResourceKey)
                                                                        : estimateStructureDetail.Description;

                            var error = costDescription + ": ";

                            // Messages are appended directly after one another with no separator.
                            // For example, "Paint: " plus "A" and "B" gives "Paint: AB".
                            foreach (var vaError in estimateDetailModel.Errors)
                            {
                                error += vaError.ErrorMessage;
                            }
                            context.AddFailure(error);
                        }
                    }
                }
            });
        }
    }

    public class EstimateWarningValidator : AbstractValidator<BaseModel<Estimate, IGenericTable<ITableField>>>
    {
        public EstimateWarningValidator()
        {
            RuleFor(estimateModel => estimateModel).Custom((estimateModel, context) =>
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var estimateDetailModel in ((EstimateModel)estimateModel).EstimateDetailModels)
                    {
                        // Warnings are gathered only for details whose Validate() returns false,
                        // so a detail that validates leaves its warnings unreported.
                        var isValid = estimateDetailModel.Validate();
                        if (!isValid)
                        {
                            var estimateStructureDetail = ctx.EstimateStructureDetails.Where(x => x.Id == estimateDetailModel.Entity.EstimateStructureDetailId).Include(x => x.Cost).First();

                            var costDescription = estimateStructureDetail.CostId.IsNullOrZero() == false
                                                                        ? App.Resources.GetByKey(estimateStructureDetail.Cost.NameResourceKey)
                                                                        : estimateStructureDetail.Description;

                            var error = costDescription + ": ";

                            foreach (var vaError in estimateDetailModel.Warnings)
                            {
                                error += vaError.ErrorMessage;
                            }
                            context.AddFailure(error);
                        }
                    }
                }
            });

            // This is a separate rule with its own context, run after the per-detail rule.
            RuleFor(estimateModel => estimateModel).Custom((estimateModel, context) =>
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A null or zero BomId skips the status check entirely.
                    if(!((int?)estimateModel.Entity.BomId).IsNullOrZero())
                    {
                        // The helper calls back once per message, and each call becomes a failure
                        // prefixed with the localized BOM label.
                        SystemStatusHelper.ShouldWarnSystemStatus(ctx, estimateModel.Entity.BomId,
                        message => context.AddFailure(Properties.Resources.Boms_BomNotesSummary_Bom + ": " + message));
                    }
                }
            });
        }
    }
}
