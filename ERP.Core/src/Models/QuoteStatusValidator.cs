/*
 * Declares the FluentValidation rules QuoteStatusModel.Validate applies: required short texts and
 * at most one live default status.
 */
#region Usings



using FluentValidation;

using ERP.Database;

using ERP.Core.Properties;


using System.Linq.Expressions;

using ERP.Domain;

using System.Linq;




#endregion Usings



namespace ERP.Core.Models

{
    public class QuoteStatusValidator : AbstractValidator<BaseModel<QuoteStatus, IGenericTable<ITableField>>>

    {

        

        public QuoteStatusValidator()

        {

            // Code, Description and Color must each be non-empty and at most 20 characters; labels
            // come from resources.
            RuleFor(QuoteStatusModel => QuoteStatusModel.Entity.Code)
				.NotEmpty().MaximumLength(20)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
			RuleFor(QuoteStatusModel => QuoteStatusModel.Entity.Description)
				.NotEmpty().MaximumLength(20)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
			RuleFor(QuoteStatusModel => QuoteStatusModel.Entity.Color)
				.NotEmpty().MaximumLength(20)
				.WithName(App.Resources.GetByKey("ComboBoxes.BomRoutingMaterialMaterialTypes.Items.Color"));

			

			// For a default status, checks a fresh context for another live default with a
			// different Id. For example, with status 3 already default, saving status 5 as default
			// fails, while re-saving status 3 passes.
			RuleFor(QuoteStatusModel => QuoteStatusModel)
				.Custom((quoteStatusModel, context) =>
					{
						if (quoteStatusModel.Entity.IsDefault)
						{
							using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
							{
								if (dbContext.QuoteStatuses.Any(x => !x.IsDeleted && x.IsDefault && x.Id != quoteStatusModel.Entity.Id))
								{
									context.AddFailure(Resources.Validator_ValidationRules_Custom_QuoteStatuses_DefaultAlreadyExists);
								}
							}
						}
					});
        }

    }

}
