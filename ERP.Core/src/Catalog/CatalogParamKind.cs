/*
 * Six parameter value kinds, each given an explicit fixed number.
 */
namespace ERP.Core.Catalog;

public enum CatalogParamKind
{
    Date = 0,
    DateTime = 1,
    Int = 2,
    Decimal = 3,
    Bool = 4,
    String = 5
}
