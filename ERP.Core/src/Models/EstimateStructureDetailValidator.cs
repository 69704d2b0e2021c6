/*
 * Supplies the FluentValidation validator that DynaEstimateStructureDetailModel.Validate creates
 * and assigns when no Validator is set yet.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class EstimateStructureDetailValidator : FluentValidation.AbstractValidator<BaseModel<EstimateStructureDetail, IGenericTable<ITableField>>>
    {
        public EstimateStructureDetailValidator()
        {

        }
    }
}
