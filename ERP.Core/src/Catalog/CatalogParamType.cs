/*
 * Turns a catalog parameter type text into a kind plus an optional maximum length, and ToString
 * writes the same text back. The five plain keywords are matched exactly and case-sensitively.
 * Every other text must fit the string(N) pattern with N from 1 to 4000.
 */
namespace ERP.Core.Catalog;

/// <summary>Katalogdaki parametre tipi ("date", "datetime", "int", "decimal", "bool", "string(N)").</summary>
public sealed partial record CatalogParamType(CatalogParamKind Kind, int? MaxLength)
{
    /// <summary>"date|datetime|int|decimal|bool|string(N)" metninden ayristirir — bilinmeyen
    /// metinde false doner.</summary>
    public static bool TryParse(string? text, out CatalogParamType type)
    {
        switch (text)
        {
            case "date": type = new(CatalogParamKind.Date, null); return true;
            case "datetime": type = new(CatalogParamKind.DateTime, null); return true;
            case "int": type = new(CatalogParamKind.Int, null); return true;
            case "decimal": type = new(CatalogParamKind.Decimal, null); return true;
            case "bool": type = new(CatalogParamKind.Bool, null); return true;
        }

        // A null text becomes empty, so the match fails. For example, "string(50)" captures "50"
        // and gives String with length 50. "string(5000)" matches the pattern but fails the range
        // check. "string(12345)" fails the pattern.
        var match = StringPattern().Match(text ?? "");
        // InvariantCulture + NumberStyles.None: yalniz ASCII basamaklar kabul edilir; regex'in
        // eslestirdigi diger Unicode rakamlari ("٤٥٦") reddedilir.
        if (match.Success && int.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var n) && n is >= 1 and <= 4000)
        {
            type = new(CatalogParamKind.String, n);
            return true;
        }

        // The out value must be assigned even on failure, so a String kind with no length fills
        // it.
        type = new(CatalogParamKind.String, null); // gecersiz — cagri yeri false'a bakar
        return false;
    }

    /// <summary>
    /// For a String kind with a null MaxLength, such as the failure placeholder, this yields
    /// "string()".
    /// </summary>
    public override string ToString() => Kind switch
    {
        CatalogParamKind.String => string.Create(System.Globalization.CultureInfo.InvariantCulture, $"string({MaxLength})"),
        CatalogParamKind.Date => "date",
        CatalogParamKind.DateTime => "datetime",
        CatalogParamKind.Int => "int",
        CatalogParamKind.Decimal => "decimal",
        CatalogParamKind.Bool => "bool",
        _ => Kind.ToString(),
    };

    /// <summary>
    /// The anchors require the whole text to match, and four digits cap N before the range check
    /// runs.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex(@"^string\((\d{1,4})\)$")]
    private static partial System.Text.RegularExpressions.Regex StringPattern();
}
