using DynaConnect.IF_PRESSA;
using ERP.Core.ViewModels.IF_PRESSA;

namespace ERP.Core.Tests;

/// <summary>
/// The baling press settings the press interface screen writes; the screen's save is enabled
/// only while they pass this check.
/// </summary>
public class PressInterfaceTests
{
    private static IF_PRESSA_SCRITTURA Settings(int pressure1 = 150, int pressure2 = 200, int baleLength = 20, int knotTurns = 9) =>
        new() { P3_PS_STRETTOIO1 = pressure1, P3_PS_STRETTOIO2 = pressure2, P3_LUNGH_BALLA = baleLength, P3_GIRI_ANNOD = knotTurns };

    [Fact]
    public void SettingsWithinTheRangesCanBeWritten()
    {
        Assert.True(new IF_PRESSA_SCRITTURA_Validator().Validate(Settings()).IsValid);
    }

    [Fact]
    public void EachLimitIsExcludedAndZeroIsRefused()
    {
        var validator = new IF_PRESSA_SCRITTURA_Validator();

        Assert.Equal(nameof(IF_PRESSA_SCRITTURA.P3_PS_STRETTOIO1), Assert.Single(validator.Validate(Settings(pressure1: 100)).Errors).PropertyName);
        Assert.Equal(nameof(IF_PRESSA_SCRITTURA.P3_PS_STRETTOIO2), Assert.Single(validator.Validate(Settings(pressure2: 260)).Errors).PropertyName);
        Assert.Equal(nameof(IF_PRESSA_SCRITTURA.P3_LUNGH_BALLA), Assert.Single(validator.Validate(Settings(baleLength: 0)).Errors.Select(x => x.PropertyName).Distinct()));
        // Only 8, 9 and 10 knot turns lie strictly between 7 and 11.
        Assert.True(validator.Validate(Settings(knotTurns: 10)).IsValid);
        Assert.Equal(nameof(IF_PRESSA_SCRITTURA.P3_GIRI_ANNOD), Assert.Single(validator.Validate(Settings(knotTurns: 11)).Errors).PropertyName);
    }
}
