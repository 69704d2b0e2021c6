using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Tests;

/// <summary>
/// The rules of the models' validators that the edit screens run before a save.
/// </summary>
public class ModelsTests
{
    private static BaseModel<MonthlyValue, IGenericTable<ITableField>> MonthlyValue(int month, decimal quantity) =>
        new(new MonthlyValue { ProductId = 5, Month = month, Year = 2024, Quantity = quantity, Value = 1.5m });

    [Fact]
    public void AMonthPastDecemberIsRefusedAndNothingElse()
    {
        var result = new MonthlyValueValidator().Validate(MonthlyValue(13, 10m));

        Assert.Equal(new[] { "Entity.Month" }, result.Errors.Select(x => x.PropertyName).Distinct());
    }

    [Fact]
    public void AMonthlyQuantityTakesAtMostFourDecimals()
    {
        var validator = new MonthlyValueValidator();

        Assert.True(validator.Validate(MonthlyValue(12, 1.1234m)).IsValid);
        Assert.Equal("Entity.Quantity", Assert.Single(validator.Validate(MonthlyValue(12, 1.12345m)).Errors).PropertyName);
    }

    [Fact]
    public void AnOrderExpenseNeedsAProductButAnyOrder()
    {
        var validator = new OrderExpenseValidator();

        var withoutProduct = validator.Validate(new BaseModel<OrderExpense, IGenericTable<ITableField>>(new OrderExpense { ProductId = 0, OrderId = 0 }));

        Assert.Equal("Entity.ProductId", Assert.Single(withoutProduct.Errors).PropertyName);
    }

    [Fact]
    public void TheMeasureUnitTypesListEachUnitOnce()
    {
        var items = MeasureUnitModel.BuildMeasureUnitTypesComboItems();

        Assert.Equal(Enumerable.Range(0, 14), items.Keys);
    }
}
