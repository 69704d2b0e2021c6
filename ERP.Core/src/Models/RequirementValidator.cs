/*
 * Validates a requirement model's entity before it is saved, using FluentValidation rules built
 * once in the constructor. Simple field rules check ids, quantities and prices without touching
 * the database. Three custom rules then each open their own database context to check the chosen
 * supplier against certification, sheet-dimension limits and BOM quality restrictions. The
 * sheet-dimension rule is registered only when an application setting enables it. Every rule uses
 * WithName with a localized label, so failure messages show the field's display name.
 */
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Works on the model's Entity. All rules are registered in the constructor, so each new
    /// instance reads the application settings as they are at that moment.
    /// </summary>
    public class RequirementValidator : AbstractValidator<BaseModel<Requirement, IGenericTable<ITableField>>>
    {
        public RequirementValidator()
        {
            // NotEqual(0) alone lets a null job row through but rejects 0. Fields that also call
            // NotNull, such as MainMeasureUnitId, reject both.
            RuleFor(requirementModel => requirementModel.Entity.ProductionOrderRowId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Order.Properties.JobNumber.Label"));
            
            RuleFor(requirementModel => requirementModel.Entity.ProductId).NotEqual(0).NotNull()
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));

            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in total, which
            // leaves 11 before the point. For example, 12345678901.1234 passes, but 123456789012.5
            // fails because it has 12 integer digits.
            RuleFor(requirementModel => requirementModel.Entity.RequestedQuantity).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Requirements.Properties.ReservationQuantity.Label"));
            
            RuleFor(requirementModel => requirementModel.Entity.MainQuantity).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            RuleFor(requirementModel => requirementModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));

            RuleFor(requirementModel => requirementModel.Entity.InvoiceQuantity).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
            RuleFor(requirementModel => requirementModel.Entity.InvoiceMeasureUnitId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.InvoiceMeasureUnit.Label"));

            RuleFor(requirementModel => requirementModel.Entity.StatusId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"));

            RuleFor(requirementModel => requirementModel.Entity.ApplicantUserId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Requirements.Properties.ApplicantUser.Label"));
            
            // Granting user and supplier are optional: null passes and only 0 is rejected.
            RuleFor(requirementModel => requirementModel.Entity.GrantingUserId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Requirements.Properties.GrantingUser.Label"));

            RuleFor(requirementModel => requirementModel.Entity.SupplierId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            // The unit value allows 7 decimals within 17 digits, so at most 10 integer digits.
            RuleFor(requirementModel => requirementModel.Entity.ValuePerUnit).ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"));

            // Discounts allow 4 decimals within 7 digits, so 100.0000 passes and 1000 fails.
            RuleFor(requirementModel => requirementModel.Entity.Discount1).ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(requirementModel => requirementModel.Entity.Discount2).ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            // Certification check, applied only for the two customized installations that
            // CustomizedCode reports. A supplier without a certification cannot take a requirement
            // whose job row or product requires one.
            RuleFor(requirementModel => requirementModel.Entity).Custom((requirement, context) =>
            {
                if ((CustomizedCode.IsVellalor() || CustomizedCode.IsDrabeRia()) == false) return;

                // With no supplier there is nothing to compare, so the check is skipped before any
                // database work.
                if (requirement.SupplierId.IsNullOrZero()) return;
                
                // The using declaration disposes this context when the lambda returns, on every
                // path.
                using var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);	    
                // First throws when no supplier has this id. Certification is included together
                // with the supplier row.
                var supplier = context2.Suppliers
                    .Include(x => x.Certification)
                    .First(x => x.Id == requirement.SupplierId);

                // A job row takes precedence: when one is set, the product's own certification is
                // not consulted.
                if (requirement.ProductionOrderRowId.IsNullOrZero() == false)
                {
                    var productionOrderRow = context2.ProductionOrderRows.FirstOrDefault(x => x.Id == requirement.ProductionOrderRowId);                        

                    // This fails only if the row needs a certification, the supplier has none, and
                    // the product is a corrugated sheet or a finished good.
                    if (productionOrderRow.CertificationId.IsNullOrZero() == false &&
                        supplier.CertificationId.IsNullOrZero() &&
                        (ProductModel.IsCorrugatedSheet(requirement.ProductId, context2) ||
                         ProductModel.IsFinishedGood(requirement.ProductId, context2)))
                    {
                        // The return ends the rule after this single failure.
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_SupplierWithoutCertification ?? "");
                        return;
                    }
                }
                else if (((int?)requirement.ProductId).IsNullOrZero() == false)
                {
                    var product = context2.Products.FirstOrDefault(x => x.Id == requirement.ProductId);

                    // Without a job row, the product's own certification decides.
                    if (product.CertificationId.IsNullOrZero() == false && supplier.CertificationId.IsNullOrZero())
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_PurchaseOrderRows_SupplierWithoutCertification ?? "");
                    }
                }
                
            });
            // The setting is read once, when the validator is built; if it is false, this rule
            // does not exist on this instance.
            if (AppSettings.GetValue<bool>("ManufacturingInformations.PurchaseSupplierSheetDimensionValidationIsBlocking"))
            {
                RuleFor(requirementModel => requirementModel.Entity).Custom((requirement, context) =>
                {
                    using var context2 =
                        new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    if (requirement.SupplierId.IsNullOrZero() == false)
                    {
                        // Suppliers marked deleted are ignored, which leaves supplier null and
                        // skips the check.
                        var supplier = context2.Suppliers.FirstOrDefault(x => !x.IsDeleted && x.Id == requirement.SupplierId);

                        // The product type ids for corrugated sheet and folding carton come from
                        // settings, not from constants.
                        var corrugatedSheet =
                            AppSettings.GetValue<int>(
                                "Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                        
                        var foldingCarton =
                            AppSettings.GetValue<int>(
                                "Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");

                        // Products of any other type give null here, so only these two types are
                        // checked against sheet limits.
                        var product = context2.Products.FirstOrDefault(
                            x => x.Id == requirement.ProductId &&
                                 (x.ProductGroup.Material.ProductTypeId == corrugatedSheet ||
                                  x.ProductGroup.Material.ProductTypeId == foldingCarton));

                        if (product != null && supplier != null)
                        {
                            // Every limit is tested before reporting, so one failure covers all
                            // violated bounds.
                            var dimensionsNotRespected = false;

                            // A null or zero limit means no bound on that side. For example, with
                            // MinSheetWidth 500 and MaxSheetWidth 0, a Dimension1 of 450 fails and
                            // 3000 passes.
                            if (supplier.MinSheetWidth.IsNullOrZero() == false)
                            {
                                if (product.Dimension1 < supplier.MinSheetWidth)
                                    dimensionsNotRespected = true;
                            }
                            
                            if (supplier.MaxSheetWidth.IsNullOrZero() == false)
                            {
                                if (product.Dimension1 > supplier.MaxSheetWidth)
                                    dimensionsNotRespected = true;
                            }	
                            
                            // Length limits are compared with Dimension2, while width limits are
                            // compared with Dimension1.
                            if (supplier.MinSheetLength.IsNullOrZero() == false)
                            {
                                if (product.Dimension2 < supplier.MinSheetLength)
                                    dimensionsNotRespected = true;
                            }
                            
                            if (supplier.MaxSheetLength.IsNullOrZero() == false)
                            {
                                if (product.Dimension2 > supplier.MaxSheetLength)
                                    dimensionsNotRespected = true;
                            }

                            if (dimensionsNotRespected)
                            {
                                // The format arguments are, in order: min width, min length, max
                                // width, max length.
                                context.AddFailure(
                                    string.Format(App.Resources.GetByKey(
                                            "Validator.ValidationRules.Custom.Boms.PurchaseSupplierSheetDimensionsNotRespected.Label"),
                                        supplier.MinSheetWidth, supplier.MinSheetLength, supplier.MaxSheetWidth,
                                        supplier.MaxSheetLength));
                            }
                        }		
                    }
                });
            }

            // BOM restriction check: a supplier and quality-supplier pair can be blocked for the
            // quality that the product's BOM produces.
            RuleFor(requirementModel => requirementModel.Entity).Custom((requirement, context) =>
            {
                using var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                if (requirement.SupplierId.IsNullOrZero() == false)
                {
                    // Only the first non-deleted BOM component for the product is used.
                    // Bom.BomDetail is included so that its production quality can be read below.
                    var bomComponent = context2.BomComponents.Where(x => x.ProductId == requirement.ProductId && !x.IsDeleted).Include("Bom.BomDetail")
                        .FirstOrDefault();

                    if (bomComponent != null)
                    {
                        // A matching restriction must be non-deleted and agree on BOM, supplier,
                        // quality supplier and production quality. Its existence alone causes the
                        // failure.
                        var result = context2.BomRawMaterialRestrictions.Where(x => !x.IsDeleted).Where(x => x.BomId == bomComponent.BomId)
                            .Where(x => x.SupplierId == requirement.SupplierId).Where(x => x.QualitySupplierId == requirement.QualitySupplierId).Where(x => x.QualityId == bomComponent.Bom.BomDetail.ProductionQualityId).FirstOrDefault();

                        if (result != null)
                        {
                            // The message here is a fixed literal, not a resource lookup like the
                            // other messages.
                            context.AddFailure("Qualità bloccata da scheda");
                        }
                    }

                    
                }

                return;
            });
        }
    }
}
