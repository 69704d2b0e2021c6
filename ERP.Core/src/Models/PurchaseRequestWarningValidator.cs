/*
 * Checks a purchase request against other open requests for the same product and adds a validation
 * failure when any exist. For each validation it opens its own database context and reads the
 * status id configured as RequestMade. It then counts purchase requests that are not deleted, have
 * the same ProductId and have that status. The request being validated is left out by Id.
 */
using ERP.Database;
using ERP.Core.Properties;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
    public class PurchaseRequestWarningValidator : AbstractValidator<BaseModel<PurchaseRequest, IGenericTable<ITableField>>>
    {
        public PurchaseRequestWarningValidator()
        {
            RuleFor(purchaseRequestModel => purchaseRequestModel)
                .Custom((purchaseRequestModel, context) =>
                {
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int requestMade = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

                        var existingPurchaseRequests = erpDatabaseContainer
                            .PurchaseRequests
                            .Where(x =>
                                !x.IsDeleted &&
                                x.Id != purchaseRequestModel.Entity.Id &&
                                x.ProductId == purchaseRequestModel.Entity.ProductId &&
                                x.StatusId == requestMade)
                            .ToList();

                        // Any single match is enough, and only one failure message is added
                        // however many duplicates exist.
                        if (existingPurchaseRequests.Any())
                        {
                            context.AddFailure(Resources.Entities_PurchaseRequest_Properties_ProductWarning_Label);
                        }
                    }
                });
        }
    }
}
