/*
 * Validation rules for a product sheet detail: a quality must be chosen, width and length are
 * checked, and any scores must add up to the sheet width. Field names in messages come from
 * localized resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Windows;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class ProductSheetDetailValidator : AbstractValidator<BaseModel<ProductSheetDetail, IGenericTable<ITableField>>>
    {
        public ProductSheetDetailValidator()
        {
            RuleFor(productSheetDetailModel => productSheetDetailModel.Entity.QualityId).NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.Quality").ToString());
            RuleFor(productSheetDetailModel => productSheetDetailModel.Entity.SheetWidth).NotNull().WithName(Resources.Entities_BomDetail_Properties_SheetWidth_Label);
            RuleFor(productSheetDetailModel => productSheetDetailModel.Entity.SheetLength).NotNull().WithName(Resources.Entities_BomDetail_Properties_SheetLength_Label);

            // The cast reaches ScoresTotal. A total of 0 passes; otherwise it must equal
            // SheetWidth, so width 1000 with scores 300, 400 and 300 passes, while 300 and 400
            // fails.
            RuleFor(productSheetDetailModel => productSheetDetailModel as ProductSheetDetailModel).Custom((productSheetDetailModel, context) =>
            {
                if (productSheetDetailModel.ScoresTotal != productSheetDetailModel.Entity.SheetWidth && productSheetDetailModel.ScoresTotal > 0)
                {
                    context.AddFailure(Resources.Validator_ValidationRules_Custom_Boms_Add_VerticalScores);
                }
            });
        }
    }
}
