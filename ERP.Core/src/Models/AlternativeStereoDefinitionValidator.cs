/*
 * Validates an alternative stereo definition model by requiring another stereo definition to be
 * chosen.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class AlternativeStereoDefinitionValidator :
        AbstractValidator<BaseModel<AlternativeStereoDefinition, IGenericTable<ITableField>>>
    {
        public AlternativeStereoDefinitionValidator()
        {
            // An id of 0 fails; the localized label names the field in the error message.
            RuleFor(alternativeStereoDefinitionModel => alternativeStereoDefinitionModel.Entity.OtherStereoDefinitionId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.AlternativeStereoDefinitions.OtherStereoDefinition.Label"));
        }
    }
}
