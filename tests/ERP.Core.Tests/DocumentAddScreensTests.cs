/*
 * Checks two behaviours shared by the inbound and outbound document add screens, which are built
 * with GetUninitializedObject and given their model directly. First, a destination that belongs to
 * another customer reads as no destination. Second, RefreshCanAlterPaymentMethodAndDiscounts locks
 * the payment method for rows that have a full advance invoice link. That refresh reports its
 * result through PropertyChanged, so the test waits for the notification before reading the flag.
 */
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The document add screens' customer destination and payment method lock. The screens are made
/// without their base constructors, which start a WPF timer and culture hook, with the model set
/// as their constructors set it.
/// </summary>
[Collection(nameof(Databases))]
public class DocumentAddScreensTests : IDisposable
{
    public void Dispose() => AppSettings.ClearCache();

    private static T Screen<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    [Fact]
    public void ADestinationOfAnotherCustomerReadsAsNoneOnTheAddScreens()
    {
        using var erp = NewErp();
        var destination = erp.Destinations.Add(new Destination { Code = "D1" });
        var first = erp.Customers.Add(new Customer { Code = "C1" });
        var second = erp.Customers.Add(new Customer { Code = "C2" });
        erp.CustomersDestinations.Add(new CustomerDestination { Customer = first, Destination = destination });
        erp.SaveChanges();
        // The second customer is picked while the first one's destination is still on the document.
        ProductTransaction Document() => new() { CustomerId = second.Id, DestinationId = destination.Id };

        var inbound = Screen<DynaInboundProductTransactionAddViewModel>();
        inbound.Model = new DynaInboundProductTransactionModel(Document(), false);
        var outbound = Screen<DynaOutboundProductTransactionAddViewModel>();
        outbound.Model = new DynaOutboundProductTransactionModel(Document());

        // The destination is linked only to the first customer, so it does not count for the
        // second.
        Assert.Null(inbound.CustomerDestinationId);
        Assert.Null(outbound.CustomerDestinationId);
    }

    [Fact]
    public async Task AnOutboundDocumentWhoseRowsHaveAnAdvanceInvoiceLinkKeepsItsPaymentMethodAndDiscounts()
    {
        using var erp = NewErp();
        // This setting is loaded only for this test, after the shared ones, and Dispose clears it.
        AppSettings.Load(new[]
        {
            new GetSettingsResult { Path = "Root.DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit", Key = "AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit", Value = "True" }
        });
        var type = erp.TransactionTypes.Add(new TransactionType { Code = "DDT" });
        // Row 5 has a FullAdvanceInvoice link, and row 7 has no link at all.
        erp.ProductTransactionRowLinks.Add(new ProductTransactionRowLink { ProductTransactionRowId = 5, LinkedProductTransactionRowId = 6, LinkType = LinkType.FullAdvanceInvoice });
        erp.SaveChanges();

        async Task<bool> CanAlter(int rowId)
        {
            var screen = Screen<DynaOutboundProductTransactionAddViewModel>();
            screen.Model = new DynaOutboundProductTransactionModel(new ProductTransaction { TransactionTypeId = type.Id, ProductTransactionRows = { new ProductTransactionRow { Id = rowId } } });
            // The flag changes after RefreshCanAlterPaymentMethodAndDiscounts returns, and the
            // completion source finishes when PropertyChanged names it. The 30-second bound turns
            // a missing notification into a failure instead of a hang.
            var refreshed = new TaskCompletionSource();
            // Subscribes before the refresh starts so that a quick notification cannot be missed.
            screen.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(screen.CanAlterPaymentMethodAndDiscounts))
                    refreshed.TrySetResult();
            };
            screen.RefreshCanAlterPaymentMethodAndDiscounts();
            await refreshed.Task.WaitAsync(TimeSpan.FromSeconds(30));
            return screen.CanAlterPaymentMethodAndDiscounts;
        }

        // A row with an advance invoice link locks the payment method and discounts, and a row
        // without one leaves them editable.
        Assert.False(await CanAlter(5));
        Assert.True(await CanAlter(7));
    }
}
