/*
 * Builds a FluentValidation validator for a sheets production order row. Its rules turn several
 * checks into failure messages: a production date earlier than the machine's latest free date,
 * other sales order rows that share the customer reference, the warnings of the linked sales order
 * row and its deliveries, and the machine dimension limits. Each rule that reads data opens its
 * own database context and disposes it before returning. The rules share no state and read only
 * the model, application settings and the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Environment = System.Environment;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.Models
{
    /// <summary>
    /// Every rule casts the validated model with as, so the rules read members of
    /// DynaSheetsOrderRowModel and expect the instance to be of that type.
    /// </summary>
    public class SheetsOrderRowWarningValidator : AbstractValidator<BaseModel<ProductionOrderRow, IGenericTable<ITableField>>>
    {
        #region Constructors

        public SheetsOrderRowWarningValidator()
        {
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
            {
                // The date check runs only when machine load is enabled and the machine-load check
                // on order save is switched off.
                if (DRUtils.IsMachineLoadEnabled && !DRUtils.ShouldMachineLoadValidateOrderSave)
                {
                    // A row with ShouldSync false is checked only when the matching setting asks
                    // for it.
                    if (!DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse && !sheetsOrderRowModel.Entity.ShouldSync)
                    {
                        return;
                    }

                    var dates = new List<DateTime>();

                    // These three machine group ids are used only for the IsZALVIFEN exemption
                    // below.
                    int corrugatorMachingGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    int singleCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                    int bagsCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                    bool shouldUseFirstDate = AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldUseFirstDate");
                    var corrugatorMachineGroups = new List<int> { corrugatorMachingGroupId, singleCorrugatorMachineGroupId, bagsCorrugatorMachineGroupId };

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // For a row that is already saved, the stored production date is compared
                        // with the edited one. If it is unchanged, no warning is raised, so
                        // editing other fields never triggers this rule.
                        if (!sheetsOrderRowModel.Entity.IsNew)
                        {
                            var productionDate = dbContext.ProductionOrderRows.Where(x => x.Id == sheetsOrderRowModel.Entity.Id).Select(x => x.ProductionDate).FirstOrDefault();

                            if (productionDate == sheetsOrderRowModel.Entity.ProductionDate)
                            {
                                return;
                            }
                        }

                        var machine = dbContext.Machines.Where(x => x.Id == sheetsOrderRowModel.MachineId).AsNoTracking().FirstOrDefault();

                        if (machine != null)
                        {
                            // In the IsZALVIFEN case, machines in any of the three corrugator
                            // groups are exempt from the date warning.
                            if (CustomizedCode.IsZALVIFEN() && corrugatorMachineGroups.Contains(machine.MachineGroupId))
                            {
                                return;
                            }

                            if (machine.FirstFreeDate.HasValue)
                            {
                                dates.Add(machine.FirstFreeDate.Value);
                            }

                            // When ShouldUseFirstDate is false, the second free date also counts,
                            // so the greater of the two free dates sets the limit.
                            if (!shouldUseFirstDate)
                            {
                                if (machine.SecondFreeDate.HasValue)
                                {
                                    dates.Add(machine.SecondFreeDate.Value);
                                }
                            }
                        }

                        // If the machine is not found, or has no free dates, the list stays empty
                        // and no warning is added. For example, with free days 10 and 15, both
                        // dates counted and a production date on day 12, day 12 is earlier than
                        // day 15, so the message shows day 15.
                        if (dates.Any() && sheetsOrderRowModel.Entity.ProductionDate < dates.Max())
                        {
                            context.AddFailure(string.Format("{0} ({1:dd/MM/yyyy})", Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate"), dates.Max()));
                        }
                    }
                }
            });

            // Validator for Ralvatia to show a warning when more than one order with the same reference is created.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
            {
                if (!CustomizedCode.IsRalvatia())
                {
                    return;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The empty-reference test sits inside the query, so an empty reference
                    // matches no rows and no warning is raised. The row's own sales order row is
                    // excluded. Order and its Customer are included because the message loop reads
                    // them.
                    var salesOrderRows = dbContext.SalesOrderRows.Where(x => !string.IsNullOrEmpty(sheetsOrderRowModel.Entity.CustomerReference) && x.Id != sheetsOrderRowModel.SalesOrderRow.Id && x.CustomerReference == sheetsOrderRowModel.Entity.CustomerReference).Include("Order").Include("Order.Customer").ToList();

                    if (salesOrderRows.Count > 0)
                    {
                        string message = App.Resources.GetByKey("Orders.Warning.OrdersWithSameReferenceAlreadyExisting.Label") + ":";

                        foreach (var salesOrderRow in salesOrderRows)
                        {
                            // Each line reads as the document number, the row number plus one as
                            // two digits, the order date and the customer name. For example, row 4
                            // of a document gives "05".
                            message = $"{message}{Environment.NewLine}{salesOrderRow.Order.DocumentNumber}{salesOrderRow.RowNumber + 1:00}-{salesOrderRow.Order.Date.ToString("dd/MM/yyyy")}-{salesOrderRow.Order.Customer.Name1}";
                        }

                        context.AddFailure(message);
                    }
                }
            });

            // This rule is used to add a warning for the SalesOrderRow when is created by an SheetsOrderRow with a ProductionDate different than the DeliveryDate 
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                using (var salesOrderRowModel = new SalesOrderRowModel(sheetsOrderRowModel.SalesOrderRow))
                {
                    // Delivery Date Warning
                    var salesOrderRowDeliveryDateWarning = salesOrderRowModel.SalesOrderRowDeliveryWarningValidator.Validate(salesOrderRowModel);

                    if (salesOrderRowDeliveryDateWarning.Errors != null && salesOrderRowDeliveryDateWarning.Errors.Any())
                    {
                        foreach (var failure in salesOrderRowDeliveryDateWarning.Errors)
                        {
                            context.AddFailure(failure.ErrorMessage ?? "");
                        }
                    }

                    // Delivery Warning
                    var deliveryModels = sheetsOrderRowModel.SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Select(x => new DeliveryModel(x));

                    foreach (var deliveryModel in deliveryModels.ToList())
                    {
                        deliveryModel.Validate();

                        if (deliveryModel.HasWarnings)
                        {
                            // A header is added before each delivery's warnings. For example, row
                            // 2 with delivery sequence 1 gives "Delivery 03.2:" followed by one
                            // failure per warning.
                            context.AddFailure(string.Format("{0} {1}.{2}:", Resources.ResourceManager.GetString("Entities.PurchaseOrders.Properties.Delivery.Label"), (sheetsOrderRowModel.RowNumber + 1).ToString("00"), deliveryModel.Entity.Sequence + 1));

                            foreach (var failure in deliveryModel.Warnings)
                            {
                                context.AddFailure(failure.ErrorMessage ?? "");
                            }
                        }
                    }
                }
            });

            // This rule is used to validate the sheets dimensions regarding the maximum machine limits.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
            {
                // When the dimension check is set to block, this warning rule does nothing.
                // Otherwise the shared helper is called with shouldBlock false, and any message
                // that is not blank is added as a failure.
                bool shouldBlock = AppSettings.GetValue<bool>("Orders.IsSheetsDimensionsValidationBlocking");

                if (shouldBlock)
                {
                    return;
                }

                string error = DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(sheetsOrderRowModel, shouldBlock);

                if (!string.IsNullOrWhiteSpace(error))
                {
                    context.AddFailure(error);
                }
            });

            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel).Custom((sheetsOrderRowModel, context) =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A null or zero production quality id skips the lookup.
                    if (!((int?)sheetsOrderRowModel.ProductionQualityId).IsNullOrZero())
                    {
                        // First throws when no quality has this id, so a missing quality ends
                        // validation with an exception instead of a failure message.
                        var quality = dbContext.Qualities.First(x => x.Id == sheetsOrderRowModel.ProductionQualityId);
                    }
                }
            });
        }
    }
}
#endregion
