/*
 * Checks the MelsaNex customer exchange end to end. Encode turns the entity into its object model,
 * EncodeJson and DecodeJson carry that through JSON, and Decode rebuilds the entity. The rebuilt
 * entity must still carry the second sales agent with its code and description. A second test
 * shows DecodeForAssembly returning null when given no customer.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;

namespace ERP.Serialization.MelsaNex.Tests;

/// <summary>
/// A customer goes to the partner as its object model, in JSON, and comes back as an entity.
/// </summary>
public class CustomerExchangeTests
{
    [Fact]
    public void SecondSalesAgentTravelsWithTheCustomer()
    {
        var customer = new Customer
        {
            Code = "CLI-01",
            Name1 = "Scatolificio Sud",
            SalesAgent = new SalesAgent { Code = "AG1", Description = "Primo agente" },
            SalesAgent2 = new SalesAgent { Code = "AG2", Description = "Secondo agente" },
        };

        // The generic arguments name the object model and the entity it maps.
        string json = BaseMelsaNexParser.EncodeJson<CustomerObjectModel, Customer>(CustomerMelsaNexParser.Encode(customer));
        Customer received = CustomerMelsaNexParser.Decode(BaseMelsaNexParser.DecodeJson<CustomerObjectModel, Customer>(json));

        // The first agent must survive too, so the two agents are neither swapped nor merged.
        Assert.Equal("AG1", received.SalesAgent.Code);
        Assert.Equal("AG2", received.SalesAgent2.Code);
        Assert.Equal("Secondo agente", received.SalesAgent2.Description);
    }

    [Fact]
    public void NoCustomerForAssemblyGivesNull()
    {
        Assert.Null(CustomerMelsaNexParser.DecodeForAssembly(null));
    }
}
