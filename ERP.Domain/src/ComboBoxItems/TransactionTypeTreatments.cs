namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The treatments of a transaction type: items of the combo box "TransactionTypeTreatments".
    /// </summary>
    public static class TransactionTypeTreatments
    {
        public static int InboundTreatmentId => ComboBoxItemIds.Get(nameof(TransactionTypeTreatments), "Inbound");
        public static int TransformationTreatmentId => ComboBoxItemIds.Get(nameof(TransactionTypeTreatments), "Transformation");
    }
}
