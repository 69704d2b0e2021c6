/*
 * Declares the main page's view model, which holds no members yet.
 */
namespace ERP.Sales.Admin.ViewModels
{
    public class MainViewModel
    {
    }
}
