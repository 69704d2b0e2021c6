/*
 * Catalog search modes: groups only, text only, or all filters.
 */
using ERP.Entities.Mobile;
using ERP.Constants;

namespace ERP.Sales.Direct.Mobile.ViewModels
{
    public enum CatalogSearchMode{
        OnlyGroups,
        OnlyText,
        AllFilters
    }
}
