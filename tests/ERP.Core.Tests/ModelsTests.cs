/*
 * The validator tests build an entity that is valid in every field except the one under test,
 * validate it, and compare the property names of the errors. The tree test parses a JSON string
 * and walks the nodes it returns.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Tests;

/// <summary>
/// The rules of the models' validators that the edit screens run before a save.
/// </summary>
public class ModelsTests
{
    /// <summary>
    /// Every field except Month and Quantity holds a valid value, so only these two can raise an
    /// error.
    /// </summary>
    private static BaseModel<MonthlyValue, IGenericTable<ITableField>> MonthlyValue(int month, decimal quantity) =>
        new(new MonthlyValue { ProductId = 5, Month = month, Year = 2024, Quantity = quantity, Value = 1.5m });

    [Fact]
    public void AMonthPastDecemberIsRefusedAndNothingElse()
    {
        var result = new MonthlyValueValidator().Validate(MonthlyValue(13, 10m));

        // Distinct folds several errors on one property into one name, so Month is the only
        // property that fails.
        Assert.Equal(new[] { "Entity.Month" }, result.Errors.Select(x => x.PropertyName).Distinct());
    }

    [Fact]
    public void AMonthlyQuantityTakesAtMostFourDecimals()
    {
        var validator = new MonthlyValueValidator();

        Assert.True(validator.Validate(MonthlyValue(12, 1.1234m)).IsValid);
        // 1.1234 has four decimals and passes, while 1.12345 has five and fails on Quantity alone.
        Assert.Equal("Entity.Quantity", Assert.Single(validator.Validate(MonthlyValue(12, 1.12345m)).Errors).PropertyName);
    }

    [Fact]
    public void AnOrderExpenseNeedsAProductButAnyOrder()
    {
        var validator = new OrderExpenseValidator();

        var withoutProduct = validator.Validate(new BaseModel<OrderExpense, IGenericTable<ITableField>>(new OrderExpense { ProductId = 0, OrderId = 0 }));

        // OrderId is also 0, yet only ProductId is reported, so a missing order is accepted.
        Assert.Equal("Entity.ProductId", Assert.Single(withoutProduct.Errors).PropertyName);
    }

    [Fact]
    public void TheMeasureUnitTypesListEachUnitOnce()
    {
        var items = MeasureUnitModel.BuildMeasureUnitTypesComboItems();

        // The keys must run from 0 to 13 in order, with no gaps and no repeats.
        Assert.Equal(Enumerable.Range(0, 14), items.Keys);
    }
}

/// <summary>
/// The JSON tree of the masters' components: each key a node, containers shown by their size.
/// </summary>
public class TreeNodeTests
{
    [Fact]
    public void AJsonObjectBecomesNodesNamedByKeyAndArraysByIndex()
    {
        var tree = Components.TreeNode.CreateTree("{\"code\":\"A1\",\"sizes\":[300,{\"w\":2}],\"empty\":null}");

        Assert.Equal(new[] { "code", "sizes", "empty" }, tree.Children.Select(x => x.Name));
        // A leaf is shown as its text, null as "null", and an array as its length in brackets.
        Assert.Equal(new[] { "A1", "[2]", "null" }, tree.Children.Select(x => x.Value));
        var sizes = tree.Children[1];
        Assert.Equal(new[] { "[0]", "[1]" }, sizes.Children.Select(x => x.Name));
        Assert.Equal("w", Assert.Single(sizes.Children[1].Children).Name);
        // A JSON root that is an array rather than an object throws.
        Assert.ThrowsAny<Exception>(() => Components.TreeNode.CreateTree("[1,2]"));
    }
}
