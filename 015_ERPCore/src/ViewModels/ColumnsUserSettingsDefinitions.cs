namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The positions of the columns of the view lists whose layout the user settings keep, one
    /// enum per list, in the order the columns are shown.
    /// </summary>
    public static class ColumnsUserSettingsDefinitions
    {
        public enum PurchaseLimitsViewLists
        {
            Code,
            Description,
            Dimensions
        }
    }
}
