/*
 * Validates a sales order row wrapped in a BaseModel with FluentValidation, combining per-field
 * rules, settings-driven checks and database lookups. The constructor registers the rules once,
 * but the When conditions and custom rules read AppSettings and CustomizedCode each time
 * validation runs, not at construction. The contract checks and the production cost check each
 * open their own ErpDatabaseContainer on the selected connection string and dispose it before
 * returning. GetProductionCostComparison turns the row price into a per-piece amount and compares
 * it with the BOM production cost; it is public and static, so it can be called without a
 * validator instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
namespace ERP.Core.Models
{
 public class SalesOrderRowValidator:AbstractValidator<BaseModel<SalesOrderRow,IGenericTable<ITableField>>>
 {
   public SalesOrderRowValidator()
    {
     // NotNull and NotEqual(0) together mean a row with no product id, or with id zero, fails
     // validation.
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Product_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.Quantity).NotNull().GreaterThan(0).WithName(Properties.Resources.Entities_Order_Properties_Qt_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.ShippingDate).NotNull().NotEqual(DateTime.MinValue).WithName(Properties.Resources.Entities_TabItem_Properties_Shipping_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.Price).NotNull().WithName(Properties.Resources.Entities_SalesOrderRow_Properties_Price_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.CustomerReference).MaximumLength(50).WithName(Properties.Resources.Entities_Order_Properties_CustomerReference_Label);
     // Any int below int.MaxValue passes, including negatives, so this rule only rejects that
     // single maximum value.
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.CustomerReferenceRow).LessThan(int.MaxValue).WithName(Properties.Resources.Entities_Default_Properties_RowNumber_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.CustomerReferenceDate).NotEqual(DateTime.MinValue).WithName(Properties.Resources.Entities_Default_Properties_Date_Label);
     // The optional foreign keys on the following lines may be null, but zero is rejected, so an
     // unset reference has to be stored as null rather than 0.
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.ContractRowId).NotEqual(0).WithName(Properties.Resources.Entities_SalesOrder_Properties_Contract_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.QuoteRowId).NotEqual(0).WithName(Properties.Resources.Entities_Estimate_Properties_Quote_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.CertificationId).NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Certification_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.DeclarationId).NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Declaration_Label);
     RuleFor(salesorderRowModel=>salesorderRowModel.Entity.SalesAgentId).NotEqual(0).WithName(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.PaymentMethodId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.DeadlineId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Default_Properties_Deadline_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.Discount1).NotNull().WithName(Properties.Resources.Entities_Default_Properties_Discount1_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.Discount2).NotNull().WithName(Properties.Resources.Entities_Default_Properties_Discount2_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.RowDiscount1).NotNull().WithName(Properties.Resources.Entities_Default_Properties_Discount1_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.RowDiscount2).NotNull().WithName(Properties.Resources.Entities_Default_Properties_Discount2_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.CurrencyId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Default_Properties_Currency_Label);
     // The setting is read on every validation run, so switching it on makes ExchangeRateValue
     // required without rebuilding the validator.
     When(salesorderRowModel => AppSettings.GetValue<bool>("Orders.ShouldPopulateSalesOrderRowExchangeRate"), () =>
     {
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.ExchangeRateValue).NotNull().WithName(Properties.Resources.Entities_Default_Properties_ExchangeRate_Label);
     });
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.VatId).NotEqual(0).WithName(Properties.Resources.Entities_Default_Properties_VatPercentage_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.CarriageTypeId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Customer_Properties_CarriageType_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.TransportTypeId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Customer_Properties_TransportType_Label);
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.MeasureUnitId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label);
     // This is a second rule on Price next to the NotNull one. A zero price only produces a
     // failure when the ManufacturingInformations setting is on; with the setting off, a zero
     // price passes.
     RuleFor(salesorderRowModel => salesorderRowModel.Entity.Price).Custom((price, context) =>
     {
      var shouldWarnZeroPrice=AppSettings.GetValue<bool>("ManufacturingInformations.ShouldOrderWarnZeroPrice");
      if(shouldWarnZeroPrice&&price==0)
       {
        context.AddFailure(Properties.Resources.Entities_ProductTransactionRow_Properties_ValuePerUnitWarning_Label);
       }
     });
     RuleFor(salesorderRowModel=>salesorderRowModel).Custom((salesorderRowModel,context)=>
     {
      // All contract checks are skipped when ContractRowId is null or zero, and no database
      // connection is opened in that case.
      if(!salesorderRowModel.Entity.ContractRowId.IsNullOrZero())
       {
        using(var db=new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
        {
         // First throws if no contract row has this id, so a row that points to a missing contract
         // makes validation throw rather than add a failure. SalesOrderRows and Contract are
         // eagerly loaded because the quantity and destination checks below read them.
         var contractRow=db.ContractRows.Where(x=>x.Id==salesorderRowModel.Entity.ContractRowId).Include(x=>x.SalesOrderRows).Include(x=>x.Contract).First();
         // A null flag counts as disabled. Only an explicit true together with a shipping date
         // later than the contract's expiration date adds a failure.
         if(contractRow.isExpirationDateCheckEnabled.HasValue)
          {
           if(contractRow.isExpirationDateCheckEnabled.Value&&salesorderRowModel.Entity.ShippingDate>contractRow.ExpirationDate)
            {
             context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractDate);
            }
          }
         if(contractRow.isQuantityCheckEnabled.HasValue)
          {
           if(contractRow.isQuantityCheckEnabled.Value)
            {
             // Deleted rows and the row being validated are left out of the sum, so editing a row
             // that is already saved does not count its old quantity twice. Example: contract
             // quantity 100, other live rows 70, this row 40 gives 110, which is over 100 and
             // fails; 30 gives exactly 100 and passes.
             var totalContractQuantity=contractRow.SalesOrderRows.Where(x=>!x.IsDeleted&&!(x.Id==salesorderRowModel.Entity.Id)).Sum(x=>x.Quantity);
             var secufutureQuantity=salesorderRowModel.Entity.Quantity+totalContractQuantity;
             if(secufutureQuantity>contractRow.Quantity)
              {
               context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractQuantity);
              }
            }
          }
         // The destination check runs only when the row has at least one delivery that is not
         // deleted and the contract has a destination set.
         if(salesorderRowModel.Entity.Deliveries.Any(x => !x.IsDeleted))
          {
           if(contractRow.Contract.DestinationId.HasValue)
            {
             var distinctDestinations=salesorderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).Distinct();
             // Deleted deliveries are ignored. Destinations {3, 3} against contract destination 3
             // pass; {3, 4} fail because there are two distinct values; {4} fails because it is
             // not the contract's destination.
             if(distinctDestinations.Count()>1||!distinctDestinations.Contains(contractRow.Contract.DestinationId.Value))
              {
               context.AddFailure(Properties.Resources.Validator_Validationrules_Custom_AllDeliveriesMustHaveSameDestinationOfContract_Text);
              }
            }
          }
        }
       }
     });
     RuleFor(salesorderRowModel => salesorderRowModel.Entity).Custom((salesOrderRow, context) =>
     {
      if(AppSettings.GetValue<bool>("Orders.ShouldBlockProductionCostNegativity"))
       {
        // Only the negative result is used here; the percentage text is discarded.
        GetProductionCostComparison(salesOrderRow, out bool isNegative, out string negativeMessage, out string _);
        if(isNegative)
         {
          context.AddFailure(negativeMessage);
         }
       }
     });
     // These tolerance fields are required only for new rows when IsDORDANIA applies, so existing
     // rows can still be saved without them.
     When(salesorderRowModel => ERP.Core.Components.CustomizedCode.IsDORDANIA()&&salesorderRowModel.Entity.IsNew, () =>
     {
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.ToleranceType).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.ToleranceType.Label"));
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.UnderTolerancePercent).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.UnderTolerancePercent.Label"));
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.OverTolerancePercent).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.OverTolerancePercent.Label"));
     });
     // Under IsDORDANIA, rows in currency 6 also need a price of at least 10, on top of the general
     // price rules.
     When(salesorderRowModel => ERP.Core.Components.CustomizedCode.IsDORDANIA()&&salesorderRowModel.Entity.CurrencyId==6, () =>
     {
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.Price).NotNull().GreaterThanOrEqualTo(10).WithName(Properties.Resources.Entities_SalesOrderRow_Properties_Price_Label);
     });
     When(salesorderRowModel => ERP.Core.Components.CustomizedCode.IsZaldaren(), () =>
     {
      // For IsZaldaren this repeats the general VatId rule and also makes the id required, because
      // NotNull now rejects a missing VAT.
      RuleFor(salesorderRowModel => salesorderRowModel.Entity.VatId).NotEqual(0).NotNull().WithName(Properties.Resources.Entities_Default_Properties_VatPercentage_Label);
      RuleFor(salesorderRowModel => salesorderRowModel).Custom((salesorderRowModel, context) =>
      {
       // A missing or zero VatId is left to the NotNull and NotEqual rules above, so this check
       // only rejects a set id other than 5 or 6.
       if(!salesorderRowModel.Entity.VatId.IsNullOrZero())
        {
         if(salesorderRowModel.Entity.VatId.GetValueOrDefault()!=5&&salesorderRowModel.Entity.VatId.GetValueOrDefault()!=6)
          {
           context.AddFailure("El IVA debe ser VAT_EXE o IVA_15");
          }
        }
      });
     });
    }
   /// <summary>
   /// All three outputs are reset first, so a caller gets false and nulls whenever a guard below
   /// stops the comparison early.
   /// </summary>
   public static void GetProductionCostComparison(SalesOrderRow salesOrderRow, out bool isNegative, out string negativeMessage, out string percentageMessage)
    {
     isNegative=false;
     negativeMessage=null;
     percentageMessage=null;
     using(var db=new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
      {
       // Checking for a positive quantity also protects the divisions by Quantity in the unit
       // conversions below.
       if(salesOrderRow.Quantity>0M)
        {
         // Takes a non-deleted BOM detail whose BOM belongs to the row's product. Without one, or
         // with a zero or null production cost, there is nothing to compare and the outputs stay
         // at their defaults.
         var bomDetailsCost=db.BomDetails.Where(x => x.Bom.ProductId == salesOrderRow.ProductId && !x.IsDeleted).Select(x => new {x.M2Unit, x.ConaiWeight, x.ProductionCostPerUnit}).FirstOrDefault();
         if(bomDetailsCost!=null&&!bomDetailsCost.ProductionCostPerUnit.IsNullOrZero())
          {
           var salesOrderRowPriceAmount=0M;
           var salesOrderRowMeasureUnitType=db.MeasureUnits.Where(x => x.Id==salesOrderRow.MeasureUnitId).Select(x => x.Type).FirstOrDefault();
           // Measure unit types not handled below leave the amount at 0, and the zero check
           // further down then skips the comparison.
           switch(salesOrderRowMeasureUnitType)
            {
             case 0:
              salesOrderRowPriceAmount=salesOrderRow.Price;
              break;
             case 4:
              // Quantity appears in both the numerator and the denominator, so the result is
              // M2Unit times Price. Example: M2Unit 0.5 and Price 4 give 2 per piece.
              salesOrderRowPriceAmount=salesOrderRow.Quantity*bomDetailsCost.M2Unit*salesOrderRow.Price/salesOrderRow.Quantity;
              break;
             case 7:
              // ConaiWeight is divided by 1000 before it scales the price. Example: weight 250 and
              // Price 8 give 0.25 × 8 = 2 per piece.
              salesOrderRowPriceAmount=salesOrderRow.Quantity*bomDetailsCost.ConaiWeight/1000M*salesOrderRow.Price/salesOrderRow.Quantity;
              break;
             default: break;
            }
           // Outside IsPapelera, a price with a nonzero exchange rate is divided by that rate
           // before it is compared with the cost. Example: amount 12 with rate 1.2 becomes 10.
           if(!ERP.Core.Components.CustomizedCode.IsPapelera()&& !salesOrderRow.ExchangeRateValue.IsNullOrZero())
            {
             salesOrderRowPriceAmount=salesOrderRowPriceAmount/=salesOrderRow.ExchangeRateValue;
            }
           // A zero amount, from a zero price or an unhandled unit type, skips both messages; this
           // also keeps the percentage division below from dividing by zero.
           if(!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(salesOrderRowPriceAmount))
            {
             var priceCost=salesOrderRowPriceAmount;
             var unitCost=bomDetailsCost.ProductionCostPerUnit;
             var differenceAmount=priceCost-unitCost;
             // Example: per-piece price 10 against cost 12 gives a difference of −2, which flags
             // the row as negative and builds a message showing price, cost and difference to
             // seven decimals.
             if(differenceAmount<0M)
              {
               isNegative=true;
               negativeMessage=$"{Properties.Resources.Entities_Default_Properties_Price_Label}: {priceCost:N7} / Pz{Environment.NewLine}{Properties.Resources.ComboBoxes_EstimateStructureDetailTypes_Items_Cost}: {bomDetailsCost.ProductionCostPerUnit:N7} / Pz{Environment.NewLine}{Properties.Resources.Default_Tooltips_Difference_Text}: {(priceCost-bomDetailsCost.ProductionCostPerUnit):N7}";
              }
             // Cost is shown as a percentage of price, and this is built whether the difference is
             // negative or not. Example: cost 8 and price 10 give 80.00%; cost 12 and price 10
             // give 120.00%.
             var percentageCost=(bomDetailsCost.ProductionCostPerUnit.GetValueOrDefault()*100M)/priceCost;
             percentageMessage=$"{Properties.Resources.Entities_Default_Properties_Price_Label}: {priceCost:N7} / Pz{Environment.NewLine}{Properties.Resources.ComboBoxes_EstimateStructureDetailTypes_Items_Cost}: {bomDetailsCost.ProductionCostPerUnit:N7} / Pz{Environment.NewLine}{percentageCost:N2}%";
            }
          }
        }
      }
    }
  }
}
