/*
 * Validates a PrototypeModel: customer, description and prototype type are always checked, and
 * further fields become required depending on the prototype type's code. Each When call runs its
 * Add...Rules method once, at construction, so the rules that method registers carry that
 * condition. Because a prototype has a single type code, at most one of those condition groups
 * applies to a given model.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.Properties;
using FluentValidation;
using System;

namespace ERP.Core.ViewModels.Prototypes
{
  public class PrototypePrototypeValidator : AbstractValidator<PrototypeModel>
  {
    public PrototypePrototypeValidator()
    {
      // Both 0 and -1 are rejected, so a customer id left at either value fails under the Customer
      // label.
      this.RuleFor<int>(prototypeModel => prototypeModel.Entity.CustomerId).NotNull<PrototypeModel, int>().NotEqual<PrototypeModel, int>(0).NotEqual<PrototypeModel, int>(-1).WithName<PrototypeModel, int>(Resources.Entities_Default_Properties_Customer_Label);
      // For example, a 51-character description fails even though it is not empty.
      this.RuleFor<string>(prototypeModel => prototypeModel.Entity.Description1).NotEmpty<PrototypeModel, string>().MaximumLength<PrototypeModel>(50).WithName<PrototypeModel, string>(Resources.Entities_Default_Properties_Description_Label);
      this.RuleFor<int>(prototypeModel => prototypeModel.Entity.PrototypeTypeId).NotEqual<PrototypeModel, int>(0).NotNull<PrototypeModel, int>().WithName<PrototypeModel, int>(Resources.Entities_Default_Properties_Type_Label);
      // The conditions are checked against the model at validation time. For example, code "0C"
      // under the DORDANIA customization requires only PrintingMode and leaves RequestedQuantity
      // optional.
      this.When(prototypeModel => IsCustomizedType(prototypeModel, "0A"), new Action(this.AddType0ARules));
      this.When(prototypeModel => IsCustomizedType(prototypeModel, "0B"), new Action(this.AddType0BRules));
      this.When(prototypeModel => IsCustomizedType(prototypeModel, "0C"), new Action(this.AddType0CRules));
      this.When(prototypeModel => IsCustomizedType(prototypeModel, "2A"), new Action(this.AddType2ARules));
      this.When(prototypeModel => IsCustomizedType(prototypeModel, "2B"), new Action(this.AddType2BRules));
    }

    private static bool IsCustomizedType(PrototypeModel prototypeModel, string code)
    {
      // Only applies under the DORDANIA customization, and a null PrototypeType skips every
      // type-specific rule rather than failing.
      return CustomizedCode.IsDORDANIA() && prototypeModel.PrototypeType != null && prototypeModel.PrototypeType.Code == code;
    }

    /// <summary>
    /// Shared by the 0A, 0B and 2A groups, and each call registers a separate rule under its
    /// caller's condition.
    /// </summary>
    private void AddRequestedQuantityRule()
    {
      this.RuleFor<decimal?>(prototypeModel => prototypeModel.Entity.RequestedQuantity).NotNull<PrototypeModel, decimal?>().WithName<PrototypeModel, decimal?>(Resources.Entities_ProductionOrderRow_Properties_OrderedQuantity_Label);
    }

    private void AddPrintingModeRule()
    {
      this.RuleFor<int?>(prototypeModel => prototypeModel.Entity.PrintingMode).NotNull<PrototypeModel, int?>().WithName<PrototypeModel, int?>(Resources.Entities_Machine_Properties_PrintingMode_Label);
    }

    private void AddType0ARules()
    {
      this.AddRequestedQuantityRule();
      this.AddPrintingModeRule();
    }

    private void AddType0BRules()
    {
      this.AddRequestedQuantityRule();
      this.AddPrintingModeRule();
    }

    /// <summary>
    /// Types 0C and 2B need only the printing mode, not the requested quantity.
    /// </summary>
    private void AddType0CRules()
    {
      this.AddPrintingModeRule();
    }

    private void AddType2ARules()
    {
      this.AddRequestedQuantityRule();
      this.AddPrintingModeRule();
    }

    private void AddType2BRules()
    {
      this.AddPrintingModeRule();
    }
  }
}
