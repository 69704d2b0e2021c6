/*
 * Seven named alpha percentage steps, from 100 down to 0.
 */
using Fennetix.Common.MVVM;

namespace ERP.Sales.Mobile
{
    public enum AlphaPercent
    {
        A100,
        A90,
        A75,
        A50,
        A25,
        A10,
        AP0
    }
}
