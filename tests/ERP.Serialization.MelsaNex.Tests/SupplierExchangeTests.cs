/*
 * Sends a supplier graph through the whole exchange: entity to object model, object model to JSON,
 * JSON back to object model, then back to entity. Every field set at the start must survive, down
 * through city, province, region and country, and every field never set must stay null. A second
 * test passes null to the lookup and decode helpers with a context that reaches no database. It
 * expects null or zero back, without an exception.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;

namespace ERP.Serialization.MelsaNex.Tests;

/// <summary>
/// An entity graph goes to the partner as its object models, in JSON, and comes back as
/// entities.
/// </summary>
public class SupplierExchangeTests
{
    /// <summary>
    /// Fills the city chain, payment method and deadline, but never sets Discount2, Vat or
    /// Currency, so the test can show those come back null.
    /// </summary>
    private static Supplier Supplier() => new Supplier
    {
        Code = "SUP-01",
        ExternalCode = "EXT-9",
        Name1 = "Cartiera Nord",
        Address = "Via Roma 1",
        VatNumber = "IT01234567890",
        Discount1 = 2.5m,
        Distance = 120m,
        City = new City
        {
            Name = "Verona",
            Province = new Province
            {
                Code = "VR",
                Name = "Verona",
                Region = new Region { Code = "VEN", Name = "Veneto", Country = new Country { Code = "IT", Name = "Italia" } },
            },
        },
        PaymentMethod = new PaymentMethod { Code = "RB60", Description = "Ri.Ba. 60 gg", Discount1 = 1m, Discount2 = 0m },
        Deadline = new Deadline { Code = "60", Description = "60 days", ExternalCode = "D60" },
    };

    [Fact]
    public void SupplierGraphTravelsAsJsonAndComesBackWhole()
    {
        SupplierObjectModel sent = SupplierMelsaNexParser.Encode(Supplier());
        string json = BaseMelsaNexParser.EncodeJson<SupplierObjectModel, Supplier>(sent);
        var received = BaseMelsaNexParser.DecodeJson<SupplierObjectModel, Supplier>(json);
        Supplier supplier = SupplierMelsaNexParser.Decode(received);

        // The lowercase key matches how the object model's fields are named, as received.vat
        // shows, and proves the data really passed through JSON text.
        Assert.Contains("\"code\":\"SUP-01\"", json);
        Assert.Equal("SUP-01", supplier.Code);
        Assert.Equal("EXT-9", supplier.ExternalCode);
        Assert.Equal("Cartiera Nord", supplier.Name1);
        Assert.Equal(2.5m, supplier.Discount1);
        // Discount2 was never assigned, so null here shows the round trip makes up no value.
        Assert.Null(supplier.Discount2);
        Assert.Equal(120m, supplier.Distance);
        Assert.Equal("Verona", supplier.City.Name);
        Assert.Equal("VR", supplier.City.Province.Code);
        Assert.Equal("Veneto", supplier.City.Province.Region.Name);
        Assert.Equal("IT", supplier.City.Province.Region.Country.Code);
        Assert.Equal("Ri.Ba. 60 gg", supplier.PaymentMethod.Description);
        Assert.Equal(1m, supplier.PaymentMethod.Discount1);
        Assert.Equal("D60", supplier.Deadline.ExternalCode);
        // What the sender left out stays out.
        Assert.Null(supplier.Vat);
        Assert.Null(supplier.Currency);
        // The check on received shows the gap already exists in the decoded object model, before
        // the entity is built.
        Assert.Null(received.vat);
    }

    [Fact]
    public void MissingReferencesGiveNoIdWithoutAQuery()
    {
        // The context points nowhere: a lookup would fail, so null proves none was made.
        using var context = new ErpDatabaseContainer("metadata=res://*/NoSuchModel.csdl|res://*/NoSuchModel.ssdl|res://*/NoSuchModel.msl;provider=System.Data.SqlClient;provider connection string=\"Data Source=127.0.0.1,1\"");

        Assert.Null(CustomerMelsaNexParser.TryGetId((Customer)null, context));
        Assert.Null(ProductMelsaNexParser.TryGetId(null, context));
        Assert.Null(SupplierMelsaNexParser.Decode(null));
        // For a null supplier GetId returns 0, not null as TryGetId does, so callers must treat 0
        // as "not found".
        Assert.Equal(0, SupplierMelsaNexParser.GetId(null, context));
    }
}
