/*
 * Validates a sheets light estimate before it is accepted, using FluentValidation rules built once
 * in the constructor. Single-field rules reject missing or zero values for machine, customer,
 * qualities and sheet size. The sales roll size rule applies only when a static flag allows it. A
 * cross-field rule compares the sheet width with the corrugator score total when vertical scores
 * exist.
 */
using ERP.Core.Models;

using FluentValidation;

using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.SheetsLightEstimates
{
    /// <summary>
    /// Represents a sheets light estimates validator.
    /// </summary>
    /// <seealso cref="AbstractValidator{SheetsLightEstimatesViewModel}" />
    public class SheetsLightEstimatesValidator : AbstractValidator<SheetsLightEstimatesViewModel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsLightEstimatesValidator"/> class.
        /// </summary>
        public SheetsLightEstimatesValidator()
        {
            // Each chained check reports its own failure, and WithName replaces the property name
            // in the message with the localized label.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.MachineId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.CustomerId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Default_Properties_Customer_Label);
            // Qualities also reject -1, so both 0 and -1 count as no selection here.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.RequestQualityId).NotNull().NotEqual(0).NotEqual(-1).WithName(Properties.Resources.Entities_BomDetail_Properties_RequestQuality_Label);
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.ProductionQualityId).NotNull().NotEqual(0).NotEqual(-1).WithName(Properties.Resources.Entities_BomDetail_Properties_ProductionQuality_Label);
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.SheetWidth).NotEqual(0).NotNull().WithName(Properties.Resources.Entities_BomDetail_Properties_SheetWidth_Label);
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.SheetLength).NotEqual(0).NotNull().WithName(Properties.Resources.Entities_BomDetail_Properties_SheetLength_Label);
            // Only zero is rejected, so a null certification or declaration id passes.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.CertificationId).NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Certification_Label);
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.DeclarationId).NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Declaration_Label);

            // The predicate ignores the model and reads a static member at validation time, so
            // every instance sees the same switch; rules added inside AddSalesRollSizeRules take
            // effect only while it is true.
            When(sheetsOrderRowModel => DynaSheetsOrderRowModel.ShouldUseSalesRollSize, AddSalesRollSizeRules);

            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel).Custom(
                (sheetsOrderRowModel, context) =>
                    {
                        // Uses the parent model that owns the score types, so its total and score
                        // list are compared with this sheet.
                        var fatherModel = sheetsOrderRowModel.BomScoreTypesInnerViewModel.FatherModel;
                        // Example: width 1200 and score total 1150 go on to the vertical-score
                        // check; if the two are equal, no failure is raised.
                        if (fatherModel.CorrugatorScoresTotal != sheetsOrderRowModel.SheetWidth)
                        {
                            // Only vertical-orientation score types that are not marked deleted
                            // count; one is enough to fail.
                            if (fatherModel.Entity.BomScoreTypes.Where(x => BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).Any())
                            {
                                context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Boms_Add_VerticalScores);
                            }
                        }
                    });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds the rules for the sales roll size.
        /// </summary>
        private void AddSalesRollSizeRules()
        {
            // Registered inside the When block in the constructor, so it runs only under that
            // condition.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel.SalesRollSize).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_BomDetail_Properties_SalesRollSize_Label);
        }
        #endregion

    }
}
