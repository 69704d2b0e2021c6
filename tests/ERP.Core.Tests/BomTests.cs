using ERP.Core.Models;
using ERP.Core.ViewModels.Prototypes;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// A prototype's own rules, checked by its edit screen before the prototype and its BOM are
/// saved: a customer, a description of at most 50 characters and a type.
/// </summary>
public class PrototypeValidationTests
{
    private static Prototype Prototype() => new() { CustomerId = 3, Description1 = "Box 40x30", PrototypeTypeId = 1 };

    [Fact]
    public void APrototypeWithACustomerADescriptionAndATypePasses()
    {
        Assert.True(new PrototypePrototypeValidator().Validate(new PrototypeModel(Prototype())).IsValid);
    }

    [Fact]
    public void NoCustomerNoTypeOrATooLongDescriptionAreEachRefused()
    {
        var validator = new PrototypePrototypeValidator();
        foreach (var (change, property) in new (Action<Prototype>, string)[]
        {
            (x => x.CustomerId = -1, "Entity.CustomerId"),
            (x => x.PrototypeTypeId = 0, "Entity.PrototypeTypeId"),
            (x => x.Description1 = new string('x', 51), "Entity.Description1"),
        })
        {
            var prototype = Prototype();
            change(prototype);
            Assert.Equal(property, Assert.Single(validator.Validate(new PrototypeModel(prototype)).Errors).PropertyName);
        }
    }
}
