namespace ERP.Core.ViewModels.DynaEstimates
{
    /// <summary>
    /// A line of an estimate's summary (sales price, raw material, added value...): its place,
    /// its key, the text shown and its colour.
    /// </summary>
    public class SummaryStructureDetail
    {
        public SummaryStructureDetail(int sequence, string code, string description, string background)
        {
            Sequence = sequence;
            Code = code;
            Description = description;
            Background = background;
        }

        public int Sequence { get; }

        public string Code { get; }

        public string Description { get; }

        public string Background { get; }
    }
}
