/*
 * Names the pages the admin app can navigate between.
 */
namespace ERP.Sales.Admin.ViewModels
{
    public enum SalesAdminApplicationPages { Login, Main, SalesRoute }
}
