/*
 * Yes/No option marking whether a title is the principal one.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile
{
    public enum IsPrincipalTitle
    {
        Yes,
        No,
    }
}
