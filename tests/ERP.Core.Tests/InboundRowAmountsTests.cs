using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A receipt row's amounts: its fixed discount under a document discount, its expense in the
/// row total, and a document without a payment method (id 0).
/// </summary>
[Collection(nameof(Databases))]
public class InboundRowAmountsTests
{
    private static ProductTransactionRow Row(ProductTransaction document) =>
        new() { InvoiceQuantity = 10m, InvoiceValuePerUnit = 10m, ProductTransaction = document };

    [Fact]
    public void ARowsFixedDiscountStillCountsUnderADocumentDiscount()
    {
        var row = Row(new ProductTransaction { Discount1 = 10m });
        row.DiscountAmount = 10m;

        // 100 less the fixed 10 gives 90, and the document's 10% of it leaves 81.
        Assert.Equal(81m, new DynaInboundProductTransactionRowModel(row).Amount);
    }

    [Fact]
    public void ARowsTotalCountsItsExpenseOnce()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var row = Row(new ProductTransaction());
        row.ExpensePerUnit = 1m;

        // 10 units at 10.00 plus 1.00 of expense a unit.
        Assert.Equal(110m, new DynaInboundProductTransactionRowModel(row).RowTotal);
    }

    [Fact]
    public void ADocumentWithoutAPaymentMethodGivesItsRowsHeaderDiscount()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var row = Row(new ProductTransaction { Discount1 = 10m, PaymentMethodId = 0 });

        Assert.Equal(10m, new DynaInboundProductTransactionRowModel(row).HeaderDiscountAmount);
    }
}

/// <summary>
/// An employee deleted with the departments they work in.
/// </summary>
[Collection(nameof(Databases))]
public class EmployeeDeleteTests
{
    [Fact]
    public void AnEmployeeWithADepartmentIsDeletedAsASuccess()
    {
        var database = NewCompanyDatabase();
        using var authentication = new AuthenticationDatabaseContainer();
        var employee = new Employee { Name = "Ada", Surname = "Rossi", Email = "", PhoneNumber = "", Signature = "", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
        employee.EmployeeDepartments.Add(new EmployeeDepartment { DatabaseId = database.Id, TableRecordId = 1, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        authentication.Employees.Add(employee);
        authentication.SaveChanges();

        Assert.True(new EmployeeModel().Delete(employee.Id, authentication));
        Assert.False(authentication.Employees.Any(x => x.Id == employee.Id));
    }
}

/// <summary>
/// A row read from a query: a whole number stored wider than the nullable type asked for.
/// </summary>
public class ErpRowTests
{
    [Fact]
    public void ALongCellIsReadAsANullableInt()
    {
        var row = new ErpRow(new Dictionary<string, object?> { ["Quantity"] = 5L });

        Assert.Equal(5, row.GetAs<int?>("Quantity"));
    }
}
