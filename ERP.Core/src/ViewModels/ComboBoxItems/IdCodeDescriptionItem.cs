namespace ERP.Core.ViewModels.ComboBoxItems
{
    /// <summary>
    /// A record's id, code and description, as a selection list reads them from the database.
    /// </summary>
    public class IdCodeDescriptionItem<TId, TCode, TDescription>
    {
        public TId Id { get; set; }
        public TCode Code { get; set; }
        public TDescription Description { get; set; }
    }
}
