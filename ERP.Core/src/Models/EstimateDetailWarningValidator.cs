namespace ERP.Core.Models
{
    using Domain;
    using Domain.Components;
    using FluentValidation;
    using System.Linq.Expressions;
    using ViewModels;
    using Constants = Properties.Resources;
    using Database;

    /// <summary>
    /// Rappresenta il validatore degli avvisi per l'entità EstimateDetail
    /// </summary>
    /// <remarks>
    /// Implements the <see cref="AbstractValidator{BaseModel{EstimateDetail, IGenericTable{ITableField}}}" />
    /// </remarks>
    public class EstimateDetailWarningValidator : AbstractValidator<BaseModel<EstimateDetail, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EstimateDetailWarningValidator" /> class.
        /// </summary>
        public EstimateDetailWarningValidator()
        {
            // The whole model is passed to the minimum margin check. The false argument is passed
            // through to that check. A model that is not an EstimateDetailModel reaches it as
            // null.
            base.RuleFor(estimateDetailModel => estimateDetailModel).Custom((estimateDetailModel, context) =>
            {
                EstimateDetailModel.CheckMinimumMarginsAndThrowErrors(estimateDetailModel as EstimateDetailModel, context, false);
            });
        }
    }
}
