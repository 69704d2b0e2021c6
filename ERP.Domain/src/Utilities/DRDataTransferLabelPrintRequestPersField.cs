namespace ERP.Domain.Utilities
{
    /// <summary>
    /// A personalised field of a label print request sent through the data transfer: the field's
    /// name and the value printed in it.
    /// </summary>
    public class DRDataTransferLabelPrintRequestPersField
    {
        public string FieldName { get; set; }

        public string FieldValue { get; set; }
    }
}
