/*
 * Defines FluentValidation rules that produce warning messages for a requirement model by reading
 * its Entity. One rule checks the supplier's certification against the certification of the linked
 * production order row or, if there is none, of the product. A second rule is registered only when
 * the sheet-dimension setting is not blocking, and it compares product sheet dimensions with the
 * supplier's limits. Each rule opens its own database context on every validation run.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.Properties;
using ERP.Domain.Components;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;

namespace ERP.Core.Models
{
    #region REQUIREMENT MODEL: VALIDATION RULES

    public class RequirementWarningValidator : AbstractValidator<BaseModel<Requirement, IGenericTable<ITableField>>>
    {

        public RequirementWarningValidator()
        {
            RuleFor(requirementModel => requirementModel.Entity).Custom((requirement, context) =>
            {
                // First is used, so a SupplierId with no matching supplier throws; Certification
                // is included because its description is added to the message.
                if (!requirement.SupplierId.IsNullOrZero() && requirement.SupplierId != default(int))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Supplier supplier = dbContext.Suppliers.Where(x => x.Id == requirement.SupplierId).Include("Certification").First();

                        // The production order row takes precedence, and the product is checked
                        // only when no row id is set.
                        if (!requirement.ProductionOrderRowId.IsNullOrZero() && requirement.ProductionOrderRowId != default(int))
                        {
                            ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == requirement.ProductionOrderRowId).FirstOrDefault();

                            // A certification missing on either side, null or zero, raises no
                            // failure; only two set and different ids do.
                            if (!supplier.CertificationId.IsNullOrZero() && !productionOrderRow.CertificationId.IsNullOrZero() && supplier.CertificationId != productionOrderRow.CertificationId)
                            {
                                context.AddFailure(Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_DifferentCertifications + " (" + supplier.Certification.Description + ")");
                                // Leaves this rule's lambda only; the sheet-dimension rule still
                                // runs.
                                return;
                            }
                        }
                        else if (!((int?)requirement.ProductId).IsNullOrZero() && requirement.ProductId != default(int))
                        {
                            Product product = dbContext.Products.Where(x => x.Id == requirement.ProductId).FirstOrDefault();

                            if (!supplier.CertificationId.IsNullOrZero() && !product.CertificationId.IsNullOrZero() && supplier.CertificationId != product.CertificationId) {

                                context.AddFailure(Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_DifferentCertifications + " (" + supplier.Certification.Description + ")");
                            }
                        }
                    }
                }
            });

            #region Validation Supporto di Stampa Stock

            // The setting is read once, when the validator is constructed, so a later change
            // affects only validators built afterwards.
            if (AppSettings.GetValue<bool>("ManufacturingInformations.PurchaseSupplierSheetDimensionValidationIsBlocking") == false)
            {
                RuleFor(requirementModel => requirementModel.Entity).Custom((requirement, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        if (!requirement.SupplierId.IsNullOrZero() && requirement.SupplierId != default(int))
                        {
                            // Deleted suppliers are filtered out, so requirements pointing at them
                            // skip the check.
                            Supplier supplier = dbContext.Suppliers.Where(x => !x.IsDeleted && x.Id == requirement.SupplierId).FirstOrDefault();

                            int _corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                            int _foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                            // Only products whose material type is corrugated sheet or folding
                            // carton, by the ids configured in settings, are checked; any other
                            // product leaves product null.
                            Product product = dbContext.Products.Where(x => x.Id == requirement.ProductId && (x.ProductGroup.Material.ProductTypeId == _corrugatedSheet || x.ProductGroup.Material.ProductTypeId == _foldingCarton)).FirstOrDefault();
                            if (product != null && supplier != null)
                            {

                                // Each limit applies only when it is set; Dimension1 is compared
                                // with the width bounds and Dimension2 with the length bounds.
                                // Example: MinSheetWidth 500, MaxSheetWidth unset and Dimension1
                                // 450 fail, while Dimension1 2000 passes.
                                if ((!supplier.MinSheetWidth.IsNullOrZero() && product.Dimension1 < supplier.MinSheetWidth) ||
                                    (!supplier.MaxSheetWidth.IsNullOrZero() && product.Dimension1 > supplier.MaxSheetWidth) ||
                                    (!supplier.MinSheetLength.IsNullOrZero() && product.Dimension2 < supplier.MinSheetLength) ||
                                    (!supplier.MaxSheetLength.IsNullOrZero() && product.Dimension2 > supplier.MaxSheetLength)
                                    )
                                {
                                    // Format arguments are passed in the order min width, min
                                    // length, max width, max length, and the resource text must
                                    // use placeholders in that order.
                                    context.AddFailure(string.Format(
                                        App.Resources.GetByKey("Validator.ValidationRules.Custom.Boms.PurchaseSupplierSheetDimensionsNotRespected.Label"),
                                        supplier.MinSheetWidth,
                                        supplier.MinSheetLength,
                                        supplier.MaxSheetWidth,
                                        supplier.MaxSheetLength));
                                }
                            }

                        }
                    }
                });
            }
            #endregion
        }
    }
    #endregion
}
