/*
 * Two-valued Yes/No option named for double-size output.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile
{
    public enum DoubleSize
    {
        Yes,
        No,
    }
}
