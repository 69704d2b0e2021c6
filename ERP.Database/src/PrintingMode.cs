namespace ERP.Database
{
    /// <summary>
    /// Printing technique of a machine or stereo definition; the names are the resource keys'
    /// last part ("PrintingMode.Flexo").
    /// </summary>
    public enum PrintingMode
    {
        Flexo,
        Offset,
        Silkscreen
    }
}
