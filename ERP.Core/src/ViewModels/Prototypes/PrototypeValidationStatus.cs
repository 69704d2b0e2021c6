namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// The validation state stored in a prototype's ValidationStatus column, as the prototype list
    /// filters on it.
    /// </summary>
    public enum PrototypeValidationStatus
    {
        Pending = 0,
        Aproved = 1,
        Discarded = 2
    }
}
