using System.Collections.Generic;

namespace ERP.Domain.Components.Exporter
{
    /// <summary>
    /// The table an exporter writes: the column headers and one row of texts per record.
    /// </summary>
    public class ExportableData
    {
        public List<string> Headers { get; set; } = new List<string>();

        public List<List<string>> Rows { get; set; } = new List<List<string>>();
    }
}
