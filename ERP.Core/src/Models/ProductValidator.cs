/*
 * Defines the FluentValidation rules for a product edit model. Field rules on the Product entity
 * check lengths, required ids and decimal precision, each with a localized display name. Custom
 * rules then query the database for duplicate codes and valid paper roll heights. They also fold
 * in the errors of nested stereo, tool, product sheet, routing material and alternative stereo
 * models. Each nested model is checked by calling its own Validate and then copying each entry of
 * its Errors onto this validator's context as a failure.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ERP.Core.Components;
using System;
using System.Linq;
using ERP.Domain.Properties;

namespace ERP.Core.Models
{
    /// <summary>
    /// The generic base model is validated as a whole. The custom rules below cast it to
    /// ProductModel to read members such as HasCounter, IsPaperRoll, ProductGroup and the nested
    /// models.
    /// </summary>
    public class ProductValidator : AbstractValidator<BaseModel<Product, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// All rules are declared here. Display names are fetched from App.Resources when WithName
        /// is called, so the label text is fixed when the validator is built.
        /// </summary>
        public ProductValidator()
        {
            //produktgruppe
            RuleFor(productModel => productModel.Entity.ProductGroupId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"));

            RuleFor(productModel => productModel.Entity.ExternalCode).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            // Description1 is the only description that must be filled in. Description2 has the
            // same 50-character limit but may be empty, and Description3 allows up to 100
            // characters.
            RuleFor(productModel => productModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));  //external Code, Extended Description


            RuleFor(productModel => productModel.Entity.Description2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));  //Description1

            RuleFor(productModel => productModel.Entity.Description3).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));  //Description2
            RuleFor(productModel => productModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            RuleFor(productModel => productModel.Entity.AlternativeMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.SecondaryMeasureUnit.Label"));
            // ScalePrecision(4, 15) allows at most 4 decimal places within 15 digits in total,
            // leaving 11 digits before the point. For example, 12345678901.2345 passes, while
            // 123456789012.5 fails because it has 12 integer digits. The quantity, stock, weight
            // and cost fields below use the same limits.
            RuleFor(productModel => productModel.Entity.ReOrderQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.ReOrderQuantity.Label")); 
            RuleFor(productModel => productModel.Entity.SupplingDays).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.SupplingDays.Label"));  //tempo di approvvigionamento

            RuleFor(productModel => productModel.Entity.AlarmStock).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.AlarmStock.Label"));  //scorta minima di allarme
            RuleFor(productModel => productModel.Entity.MinimumStock).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.MinimumStock.Label"));  //saldo minimo d'introito
            RuleFor(productModel => productModel.Entity.OptimalProductionQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.OptimalProductionQuantity.Label"));  //quantità ot produzione
            // Unlike the mandatory ids above, this rule has no NotNull, so only a zero id is
            // rejected. StatusId, QualityId, RequestQualityId, VatId, CertificationId and
            // DepositLocationId follow the same pattern.
            RuleFor(productModel => productModel.Entity.ConaiId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiManagment.Label"));
            RuleFor(productModel => productModel.Entity.ConaiWeight).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiWeight.Label"));

            // The two When blocks are complementary on HasCounter, so exactly one Code rule
            // applies. With a counter the code may be left empty; without one it must be filled
            // in. Both cap it at 20 characters.
            When(productModel => (productModel as ProductModel).HasCounter, () => //se ha il contatore
            {
                RuleFor(productModel => productModel.Entity.Code).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label")); //codice
            });

            When(productModel => !(productModel as ProductModel).HasCounter, () => //se ha il NON contatore
            {
                RuleFor(productModel => productModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label")); //codice
            });

            RuleFor(productModel => productModel.Entity.ProductCategoryId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"));
            // ScalePrecision(0, 18) permits whole numbers only, up to 18 digits, so 120 passes and
            // 120.5 fails. All three dimensions share one display label, so their messages read
            // alike.
            RuleFor(productModel => productModel.Entity.Dimension1).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));

            RuleFor(productModel => productModel.Entity.Dimension2).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));

            RuleFor(productModel => productModel.Entity.Dimension3).ScalePrecision(0, 18).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));
            RuleFor(productModel => productModel.Entity.StatusId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"));

            RuleFor(productModel => productModel.Entity.QualityId).NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.Quality"));
            // StandardPrice allows 7 decimal places within 17 digits, leaving 10 integer digits.
            // Its display name is the literal property name rather than a resource lookup, as is
            // the case for RequestQualityId.
            RuleFor(productModel => productModel.Entity.StandardPrice).NotNull().ScalePrecision(7, 17).WithName("StandardPrice");
            RuleFor(productModel => productModel.Entity.RequestQualityId).NotEqual(0).WithName("RequestQualityId");

            RuleFor(productModel => productModel.Entity.VatId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.VatPercentage.Label"));

            RuleFor(productModel => productModel.Entity.PurchaseCost).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.PurchaseCost.Label"));
            RuleFor(productModel => productModel.Entity.BudgetQuantity).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Product.Properties.BudgetQuantity.Label"));
            RuleFor(productModel => productModel.Entity.LocationCode).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.LocationCode.Label"));
            RuleFor(productModel => productModel.Entity.CertificationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"));
            RuleFor(productModel => productModel.Entity.DepositLocationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label"));

            // Runs against the whole entity. Both failure paths below report the same
            // code-already-used message, so a single product can receive it twice.
            RuleFor(productModel => productModel.Entity).Custom((entity, context) =>
            {
                // A missing or non-positive group is already reported by the ProductGroupId rule,
                // so the uniqueness checks are skipped rather than run with an unusable group.
                if (entity.ProductGroupId <= 0)
                {
                    return;
                }

                // The folding-carton code check applies only when CustomizedCode.IsFENLELIO
                // returns true. If checkFoldingCartonCode returns false, the code is reported as
                // already in use.
                if (CustomizedCode.IsFENLELIO() )
                {
                    bool check = CustomizedCode.checkFoldingCartonCode(entity);
                    if (!check)
                    {
                        context.AddFailure(ERP.Domain.Properties.Resources.Entities_Default_Properties_CodeAlreadyUsed_Label);
                    }
                }

                //Check if any product with same product group code and same code with the entity one  


                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A code counts as taken only among non-deleted products with the same invoice
                    // customer and product group, and x.Id != entity.Id excludes the record being
                    // saved. For example, saving product 12 with code X1 in group 5 for customer 7
                    // fails if another live product with the same code, group and customer exists.
                    // It passes if the only match is product 12 itself.
                    bool check = dbContext.Products.Where(x => x.Code == entity.Code && x.InvoiceCustomerId == entity.InvoiceCustomerId && x.ProductGroupId == entity.ProductGroupId && !x.IsDeleted && x.Id != entity.Id).Any();

                    if (check)
                    {
                        context.AddFailure(ERP.Domain.Properties.Resources.Entities_Default_Properties_CodeAlreadyUsed_Label);
                    }
                }
            });

            //psecific validators for stereo / tar / etc if any
            //Stereo Definitions - nel documento requirements define la categoria e fa alcune validazioni. qua rimette al template fold and glue code che deve essere basato sulla tipologia.
            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                // The stereo definition's Errors are read only after its Validate call has filled
                // them, and each message becomes a failure on this product. When no stereo
                // definition model is attached, nothing is checked.
                ProductModel productModelView = productModel as ProductModel;
                if (productModelView.StereoDefinitionModel != null)
                {
                    var isValidStereoDefinition = productModelView.StereoDefinitionModel.Validate();
                    if (!isValidStereoDefinition)
                    {
                        foreach (var error in productModelView.StereoDefinitionModel.Errors)
                        {
                            context.AddFailure(error.ErrorMessage);
                        }
                    }
                }
            });

            //Tool Definitions - non ci sara la check nel validator perche all'interno della lista non puo esserci la possibilita di validare il centro di lavoro da elenco documento? for every work center , following checks should be launched.
            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                ProductModel productModelView = productModel as ProductModel;
                if (productModelView.ToolModel != null)
                {
                    // The tool model follows the same pattern: it is validated only when present,
                    // and its errors are copied one by one.
                    var isValidTool = productModelView.ToolModel.Validate();
                    if (!isValidTool)
                    {
                        foreach (var error in productModelView.ToolModel.Errors)
                        {
                            context.AddFailure(error.ErrorMessage);
                        }
                    }
                }
            });

            //Product Sheet Details - nel documento product datasheet. questi dati vengono compilati all'inizio e non hanno check sui dati perhe non ci sono dati.
            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                ProductModel productModelView = productModel as ProductModel;
                if (productModelView.ProductSheetDetailModel != null)
                {
                    // The product sheet detail model follows the same pattern as the stereo and
                    // tool models.
                    var isValidProductSheetDetail = productModelView.ProductSheetDetailModel.Validate();
                    if (!isValidProductSheetDetail)
                    {
                        foreach (var error in productModelView.ProductSheetDetailModel.Errors)
                        {
                            context.AddFailure(error.ErrorMessage);
                        }
                    }
                }
            });

            //requires paper type if product is paper roll
            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ProductModel productModelView = productModel as ProductModel;
                    // A paper roll whose paper type id is null or 0 gets a failure. Products that
                    // are not paper rolls skip this check.
                    if (productModelView.IsPaperRoll && (productModelView.SelectedPaperTypeId == null || productModelView.SelectedPaperTypeId == 0))
                    {
                        context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Product_ProductAdd_PaperRollMustHavePaperType);  //Product with product type paper roll must have a paper type selected;
                    }
                }
            });

            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                // Only non-deleted references count. Comparing the number of distinct customer ids
                // with the number of references exposes any repeat. For example, customers 4, 4
                // and 9 give 2 distinct ids against 3 references, so the rule fails.
                if (productModel.Entity.ProductCustomerReferences.Where(x => !x.IsDeleted).Select(x => x.CustomerId).Distinct().ToList().Count() != productModel.Entity.ProductCustomerReferences.Where(x => !x.IsDeleted).Count())
                {
                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Products_CannotHaveMultipleReferencesForSameCustomer_Text);  // = "Product cannot have two references for the same customer";
                }
            });

            RuleFor(productModel => productModel).Custom((productModel, context) =>
            {
                // Same comparison on supplier ids. Because deleted references are filtered out, a
                // deleted reference and a live one for the same supplier do not clash.
                if (productModel.Entity.ProductSupplierReferences.Where(x => !x.IsDeleted).Select(x => x.SupplierId).Distinct().ToList().Count() != productModel.Entity.ProductSupplierReferences.Where(x => !x.IsDeleted).Count())
                {
                    context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Products_CannotHaveMultipleReferencesForSameSupplier_Text);   // = "Product cannot have two references for the same Supplier";
                }
            });

            // The condition reads the setting through AppSettings whenever the rules run. The
            // paper-roll height check below is therefore active only while
            // ManufacturingInformations.ShouldValidatePaperRollHeightOnAdd is true.
            When(productModel => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldValidatePaperRollHeightOnAdd"), () =>
            {
                RuleFor(productModel => productModel).Custom((productModel, context) =>
                {
                    int materialTypePaperRollId = ProductGroupProductTypes.PaperRoll;
                    // Without a group there is no material type to test, so the database is not
                    // queried.
                    if (!MathExtensions.IsNullOrZero(productModel.Entity.ProductGroupId))
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The product is treated as a paper roll when its group's material has
                            // the PaperRoll product type id.
                            bool isPaperRoll = dbContext.ProductGroups.Where(x => x.Id == productModel.Entity.ProductGroupId && x.Material.ProductTypeId == materialTypePaperRollId).Any();
                            if (isPaperRoll)
                            {
                                // For a paper roll, Dimension1 holds the height. The return stops
                                // after this failure so the height lookup never runs on a missing
                                // value.
                                if (productModel.Entity.Dimension1.HasValue == false)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.Products.EmptyPaperRollHeight.Text"));
                                    return;
                                }

                                // The cast drops any fractional part, so 1200.7 becomes 1200. That
                                // integer is matched against the CombinationHeight of non-deleted
                                // available heights. A fraction is also reported separately by the
                                // Dimension1 precision rule.
                                int paperRollHeight = (int)productModel.Entity.Dimension1.Value;
                                bool exists = dbContext.AvailableHeights.Where(x => !x.IsDeleted && x.CombinationHeight.Equals(paperRollHeight)).Any();
                                if (!exists)
                                {
                                    // The message shows the Dimension1 value as entered, not the
                                    // truncated integer used in the lookup.
                                    context.AddFailure(string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.Products.NotValidPaperRollHeight.Text"), productModel.Entity.Dimension1.ToString()));
                                    return;
                                }
                            }
                        }
                    }
                });
            });

            //ToolRouting - added as custom validation insetead of being part of UI Delete action because we are overriding the delete action and we cannnot call the specific Ui dialog. 
            RuleFor(productModel => productModel as ProductModel).Custom((productModel, context) =>
            {
                // Routing materials are checked only for cutter products that have a non-zero
                // group and a loaded tool model. The material type is read through
                // ProductModel.ProductGroup.
                if (productModel.Entity.ProductGroupId != 0 && productModel.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter && productModel.ToolModel != null)
                {
                    if (productModel.ToolModel.Entity.ToolRoutingMaterials.Where(x => !x.IsDeleted).Any())
                    {
                        // ToList takes the non-deleted materials first. Select is lazy, so each
                        // ToolRoutingMaterialModel is created when the loop reaches it and
                        // disposed at the end of that pass.
                        var toolRoutingMaterialsModels = productModel.ToolModel.Entity.ToolRoutingMaterials.Where(x => !x.IsDeleted).ToList()
                            .Select(x => new ToolRoutingMaterialModel(x));

                        // The counter advances for every material, valid or not, so the prefix
                        // matches the material's position. For example, if only the third material
                        // fails, an "03:" entry is added, followed by that material's own
                        // messages.
                        int count = 1;
                        foreach (var toolRoutingMaterialsModel in toolRoutingMaterialsModels)
                        {
                            var isValidMaterial = toolRoutingMaterialsModel.Validate();

                            if (!isValidMaterial)
                            {
                                context.AddFailure(count.ToString("00") + ":");

                                foreach (var error in toolRoutingMaterialsModel.Errors)
                                {
                                    // A null message is replaced by an empty string, so each
                                    // nested error still adds one failure entry under its position
                                    // prefix.
                                    context.AddFailure(error.ErrorMessage ?? "");
                                }
                            }

                            count++;
                            toolRoutingMaterialsModel.Dispose();
                        }
                    }
                }
            });

            //ClicheAlternativeStereos Validator work
            RuleFor(productModel => productModel as ProductModel).Custom((productModel, context) =>
            {
                // Mirrors the routing material rule for cliche products. Each non-deleted
                // alternative stereo definition is wrapped in its own model, validated, numbered
                // from 01 and disposed after its pass.
                if (productModel.Entity.ProductGroupId != 0 && productModel.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cliche && productModel.StereoDefinitionModel != null)
                {
                    if (productModel.StereoDefinitionModel.Entity.AlternativeStereoDefinitions.Where(x => !x.IsDeleted).Any())
                    {
                        var alternativeStereoDefinitionsModels = productModel.StereoDefinitionModel.Entity.AlternativeStereoDefinitions.Where(x => !x.IsDeleted).ToList()
                            .Select(x => new AlternativeStereoDefinitionModel(x));

                        int count = 1;
                        foreach (var alternativeStereoDefinitionsModel in alternativeStereoDefinitionsModels)
                        {
                            var isValidMaterial = alternativeStereoDefinitionsModel.Validate();

                            if (!isValidMaterial)
                            {
                                // The two-digit position prefix comes before that definition's
                                // errors, so several failing definitions stay distinguishable in
                                // the combined list.
                                context.AddFailure(count.ToString("00") + ":");

                                foreach (var error in alternativeStereoDefinitionsModel.Errors)
                                {
                                    context.AddFailure(error.ErrorMessage ?? "");
                                }
                            }

                            count++;
                            alternativeStereoDefinitionsModel.Dispose();
                        }
                    }
                }
            });

        }
    }
}
