namespace ERP.Core
{
    /// <summary>
    /// A machine's printing mode (Machine.PrintingMode, the routing material's MachinePrintingId).
    /// </summary>
    public enum MachinePrintingModeTierTypes
    {
        Offset = 1,
        Flexo = 2
    }
}
