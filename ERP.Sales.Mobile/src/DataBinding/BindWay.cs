/*
 * Two binding directions: toward the user interface or toward the data.
 */
namespace ERP.Sales.Mobile.DataBinding
{
    public enum BindWay
    {
        UI,
        Data
    }
}
