/*
 * Checks that Redondear_menos cuts toward zero: 2.567 and -2.567 to two places give 2.56 and
 * -2.56, where a floor would give -2.57, and 3.5 to none gives 3.
 */
using ERP.Constants;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The rounding formulas of the sales documents.</summary>
public class RoundingTests
{
    [Fact]
    public void Rounding_down_drops_the_digits_past_the_places_on_both_signs()
    {
        Assert.Equal(2.56m, MathUtilities.GetRound(2.567m, 2, FormulasRedondeo.Redondear_menos.Codigo));
        Assert.Equal(-2.56m, MathUtilities.GetRound(-2.567m, 2, FormulasRedondeo.Redondear_menos.Codigo));
        Assert.Equal(3m, MathUtilities.GetRound(3.5m, 0, FormulasRedondeo.Redondear_menos.Codigo));
    }
}
