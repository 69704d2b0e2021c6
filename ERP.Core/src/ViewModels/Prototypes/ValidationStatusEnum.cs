namespace ERP.Core.ViewModels.Prototypes
{
    /// <summary>
    /// A validator's answer stored in a prototype validation log's Status, with the codes of the
    /// prototype's own validation state (approved 1, discarded 2).
    /// </summary>
    public enum ValidationStatusEnum
    {
        Approved = 1,
        Unapproved = 2
    }
}
