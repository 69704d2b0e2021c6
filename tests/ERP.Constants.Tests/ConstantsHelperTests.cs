/*
 * Exercises ConstantsHelper, which lists an enum's members, pairs each member with its description
 * and describes a single member from its Display attribute. It refuses any type argument that is
 * not an enum.
 */
using ERP.Constants;

namespace ERP.Constants.Tests;

public class ConstantsHelperTests
{
    [Fact]
    public void EnumListDictionaryAndDescription()
    {
        List<AccionReversionVenta> list = ConstantsHelper.GetCollection<AccionReversionVenta>();
        Assert.Equal(new[] { AccionReversionVenta.NoAplica, AccionReversionVenta.DevolBodega, AccionReversionVenta.Regalo, AccionReversionVenta.MalEstado }, list);
        // Assert.Same shows the list is cached for each enum type and the same instance is
        // returned on every call. Callers share it and so must not change it.
        Assert.Same(list, ConstantsHelper.GetCollection<AccionReversionVenta>());

        List<KeyValuePair<AplicaFpago, string>> dictionary = ConstantsHelper.GetDiccionario<AplicaFpago>();
        Assert.Equal(11, dictionary.Count);
        // A member without a Display attribute is described by its name.
        Assert.Equal("Todas", dictionary[0].Value);
        Assert.Equal("Recibo de caja", dictionary.Single(p => p.Key == AplicaFpago.ReciboCaja).Value);

        // The description comes from the member's Display attribute, accents included, not from
        // its name.
        Assert.Equal("Devolución a bodega", ConstantsHelper.GetDescription(AccionReversionVenta.DevolBodega));
    }

    [Fact]
    public void TypeThatIsNotAnEnumIsRefused()
    {
        // The check is on the type argument at run time, so int and DateTime get past the compiler
        // but throw ArgumentException.
        Assert.Throws<ArgumentException>(() => ConstantsHelper.GetCollection<int>());
        Assert.Throws<ArgumentException>(() => ConstantsHelper.GetDiccionario<DateTime>());
    }
}
